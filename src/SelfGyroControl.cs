/*
 * Drives the player's gyro every frame while it is not paused. Energy ticks up once per second,
 * the joystick moves the gyro in the xz plane unless its position is locked, and getting close to
 * the enemy gyro causes collision damage and pushback. Fire, Ice and God spend energy to hurt the
 * enemy. AddEnergy keeps the skill buttons' interactable state in step with energy. Init must run
 * before Update.
 */
using UnityEngine;

// 玩家陀螺控制
public class SelfGyroControl : MonoBehaviour
{
    [HideInInspector]
    public GyroBaseControl.Gyro gyro; // 陀螺信息（仓库的，不改变）
    public GameObject explosionP; // 爆炸Prefab

    private GameHUDControl gameHUDControl; // 游戏主界面控制
    private VirtualJoystickControl virtualJoystickControl; // 虚拟摇杆控制
    private EnemyGyroControl enemyGyroControl; // 对手陀螺控制
    private GameControl gameControl; // 游戏场景控制
    private int health; // 当前血量
    private int energy; // 当前能量
    private float addEnergyTime; // 增加能量计时
    /// <summary>
    /// Starting at 1 lets the very first contact deal damage at once.
    /// </summary>
    private float hitTime = 1f; // 碰撞伤害计时
    private bool isPause; // 是否暂停
    private bool isLockPos; // 是否锁定位置

    // 初始化
    public void Init(GyroBaseControl.Gyro gyro, GameHUDControl gameHUDControl, VirtualJoystickControl virtualJoystickControl, EnemyGyroControl enemyGyroControl, GameControl gameControl)
    {
        this.gyro = gyro;
        this.gameHUDControl = gameHUDControl;
        this.virtualJoystickControl = virtualJoystickControl;
        this.enemyGyroControl = enemyGyroControl;
        this.gameControl = gameControl;
        health = gyro.health;
        energy = gyro.energy;
    }

    // Update is called once per frame
    void Update()
    {
        if (isPause)
        {
            return;
        }
        // 每秒增加能量
        addEnergyTime += Time.deltaTime;
        if (addEnergyTime >= 1f)
        {
            addEnergyTime -= 1f;
            AddEnergy(gyro.addEnergyPerSec);
        }
        // 按摇杆方向在xz平面移动
        if (!isLockPos)
        {
            Vector2 direction = virtualJoystickControl.direction;
            // A joystick length of up to 1 gives a speed of up to 10 units per second, and the
            // joystick's y maps to world z.
            transform.position += new Vector3(direction.x, 0f, direction.y) * 10f * Time.deltaTime;
        }
        // 两个陀螺距离小于3时碰撞：每秒最多互相伤害一次，并互相推开2
        hitTime += Time.deltaTime;
        Vector3 offset = transform.position - enemyGyroControl.transform.position;
        // The gyros are pushed apart on every frame they overlap, but damage happens at most once
        // per second.
        if (offset.magnitude < 3f)
        {
            if (hitTime >= 1f)
            {
                hitTime = 0f;
                Hurt(enemyGyroControl.gyro.attack);
                // The enemy is hit back only if the player survived the collision.
                if (health > 0)
                {
                    enemyGyroControl.Hurt(gyro.attack);
                }
            }
            if (!isLockPos)
            {
                // Each gyro moves 2 units along the line between them. For example, centres 2
                // apart end up 6 apart; with the lock on, only the enemy moves, so they end up 4
                // apart.
                transform.position += offset.normalized * 2f;
            }
            enemyGyroControl.transform.position -= offset.normalized * 2f;
        }
    }

    // 设置是否锁定位置
    public void SetLockPos(bool isLockPos)
    {
        this.isLockPos = isLockPos;
    }

    // 设置是否暂停
    public void SetPause(bool isPause)
    {
        this.isPause = isPause;
    }

    // 受到一次攻击
    public void Hurt(int attack)
    {
        if (health <= 0) // 血量为0后不再受伤
        {
            return;
        }
        // Uses the same rule as the enemy: with integer math, attack 10 against defense 95 gives
        // 0, which is raised to the minimum of 1.
        int damage = Mathf.Max(1, attack * (100 - gyro.defense) / 100);
        health = Mathf.Max(0, health - damage);
        gameHUDControl.AddHealth(-damage);
        if (health == 0)
        {
            gameControl.StartGetResult(false);
        }
    }

    // 被暴击：两次伤害
    public void Crited(int attack)
    {
        Hurt(attack);
        Hurt(attack);
    }

    // 增加能量，并按能量设置技能按钮是否可交互
    void AddEnergy(int energy)
    {
        this.energy = Mathf.Clamp(this.energy + energy, 0, gyro.energy);
        gameHUDControl.AddEnergy(energy);
        // The checks use the clamped energy. Fire and Ice need 20, and God needs 100.
        gameControl.fireButton.interactable = this.energy >= 20;
        gameControl.iceButton.interactable = this.energy >= 20;
        gameControl.godButton.interactable = this.energy >= 100;
    }

    // 在对手身上生成特效
    void ShowEffect(GameObject effectP)
    {
        // The effect is parented to the enemy gyro, 4 units above it, so it moves with the enemy.
        GameObject.Instantiate(effectP, enemyGyroControl.transform).transform.localPosition = new Vector3(0f, 4f, 0f);
    }

    // 火焰：20能量，伤害一次
    public void Fire()
    {
        // With less than 20 energy, the call does nothing at all.
        if (energy >= 20)
        {
            AddEnergy(-20);
            ShowEffect(gameControl.fireBallP);
            enemyGyroControl.Hurt(gyro.attack);
        }
    }

    // 冰霜：20能量，伤害一次，对手2秒不能移动
    public void Ice()
    {
        if (energy >= 20)
        {
            AddEnergy(-20);
            ShowEffect(gameControl.iceP);
            enemyGyroControl.Hurt(gyro.attack);
            enemyGyroControl.Iced(2f);
        }
    }

    // 绝技：100能量，伤害三次
    public void God()
    {
        if (energy >= 100)
        {
            AddEnergy(-100);
            ShowEffect(gameControl.fireBallP);
            ShowEffect(gameControl.iceP);
            // Makes three separate Hurt calls, so defense and the minimum of 1 apply to each one.
            // Attack 30 against defense 20 does 3 × 24 = 72.
            for (int i = 0; i < 3; i++)
            {
                enemyGyroControl.Hurt(gyro.attack);
            }
        }
    }

    // 爆炸（GameControl广播）
    void Explode()
    {
        GameObject.Instantiate(explosionP).transform.position = transform.position;
    }

}
