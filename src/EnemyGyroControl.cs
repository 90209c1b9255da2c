/*
 * Drives the computer's gyro every frame while it is not paused. It gains energy once per second,
 * chases the player's gyro unless iced, and every 3 seconds spends 20 energy to hit the player
 * with a fireball. Hurt applies damage reduced by defense, mirrors it on the HUD, and reports a
 * player win to GameControl when health reaches zero. Init must run before Update.
 */
using UnityEngine;

// 对手陀螺控制
public class EnemyGyroControl : MonoBehaviour
{
    [HideInInspector]
    public GyroBaseControl.Gyro gyro; // 陀螺信息
    public GameObject explosionP; // 爆炸Prefab

    private GameHUDControl gameHUDControl; // 游戏主界面控制
    private SelfGyroControl selfGyroControl; // 玩家陀螺控制
    private GameControl gameControl; // 游戏场景控制
    private int health; // 当前血量
    private int energy; // 当前能量
    private float addEnergyTime; // 增加能量计时
    private float fireTime; // 发射火焰计时
    private float icedTime; // 冰冻剩余时间
    private bool isPause; // 是否暂停

    // 初始化
    public void Init(GyroBaseControl.Gyro gyro, GameHUDControl gameHUDControl, SelfGyroControl selfGyroControl, GameControl gameControl)
    {
        this.gyro = gyro;
        this.gameHUDControl = gameHUDControl;
        this.selfGyroControl = selfGyroControl;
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
            // Subtracting 1 rather than resetting to 0 keeps the leftover time, so a long frame
            // does not lose part of a second.
            addEnergyTime -= 1f;
            AddEnergy(gyro.addEnergyPerSec);
        }
        // 未被冰冻时追向玩家陀螺
        if (icedTime > 0f)
        {
            icedTime -= Time.deltaTime;
        }
        else
        {
            // Moves at most 5 units per second straight toward the player's gyro.
            transform.position = Vector3.MoveTowards(transform.position, selfGyroControl.transform.position, 5f * Time.deltaTime);
        }
        // 能量足够时每3秒向玩家陀螺发射火焰
        fireTime += Time.deltaTime;
        // fireTime keeps growing while energy is below 20, so once 3 s have passed, the fireball
        // goes out on the first frame that energy reaches 20.
        if (fireTime >= 3f && energy >= 20)
        {
            fireTime = 0f;
            AddEnergy(-20);
            GameObject.Instantiate(gameControl.fireBallP, selfGyroControl.transform).transform.localPosition = new Vector3(0f, 4f, 0f);
            selfGyroControl.Hurt(gyro.attack);
        }
    }

    // 设置是否暂停
    public void SetPause(bool isPause)
    {
        this.isPause = isPause;
    }

    // 被冰冻，time秒内不能移动
    public void Iced(float time)
    {
        icedTime = time;
    }

    // 受到一次攻击
    public void Hurt(int attack)
    {
        if (health <= 0) // 血量为0后不再受伤
        {
            return;
        }
        // Uses integer math. Attack 30 against defense 20 gives 30*80/100 = 24, and attack 10
        // against defense 95 gives 0, which is raised to 1.
        int damage = Mathf.Max(1, attack * (100 - gyro.defense) / 100);
        health = Mathf.Max(0, health - damage);
        gameHUDControl.AddHealth(-damage);
        if (health == 0)
        {
            // Health reaches exactly 0 only once, and every later hit returns early, so the win is
            // reported once even when Crited makes two hits.
            gameControl.StartGetResult(true);
        }
    }

    // 被暴击：两次伤害
    public void Crited(int attack)
    {
        Hurt(attack);
        Hurt(attack);
    }

    // 增加能量
    void AddEnergy(int energy)
    {
        // The stored energy is clamped to between 0 and gyro.energy, while the HUD receives the
        // requested change as given.
        this.energy = Mathf.Clamp(this.energy + energy, 0, gyro.energy);
        gameHUDControl.AddEnergy(energy);
    }

    // 爆炸（GameControl广播）
    void Explode()
    {
        // Instantiate without a parent puts the explosion at the scene root, placed at this gyro's
        // position.
        GameObject.Instantiate(explosionP).transform.position = transform.position;
    }

}
