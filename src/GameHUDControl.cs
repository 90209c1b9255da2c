using UnityEngine;
using UnityEngine.UI;

// 游戏主界面（HUD）控制
public class GameHUDControl : MonoBehaviour
{
    public Image headPhotoImage; // 头像
    public Text nameText; // 姓名文本
    public BarControl healthBarControl; // 血量条
    private int sumHealth; // 总血量
    private int health; // 当前血量
    public BarControl energyBarControl; // 能量值条
    private int sumEnergy; // 总能量
    private int energy; // 当前能量

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    // 初始化
    public void Init(Sprite headPhotoSprite, string name, int health, int energy)
    {
        // 改变头像
        headPhotoImage.sprite = headPhotoSprite;
        // 改变名字
        nameText.text = name;
        // 改变血量条
        healthBarControl.ChangeValue(1f); // 开始时满血
        sumHealth = health;
        this.health = health;
        // 改变能量值条
        energyBarControl.ChangeValue(1f); // 开始时满能量
        sumEnergy = energy;
        this.energy = energy;
    }

    // 添加血量
    public void AddHealth(int health)
    {
        this.health += health;
        if (this.health < 0)
        {
            this.health = 0;
        }
        else if (this.health > sumHealth)
        {
            this.health = sumHealth;
        }
        healthBarControl.ChangeValue((float)this.health / sumHealth);
    }

    // 添加能量值
    public void AddEnergy(int energy)
    {
        this.energy += energy;
        if (this.energy < 0)
        {
            this.energy = 0;
        }
        else if (this.energy > sumEnergy)
        {
            this.energy = sumEnergy;
        }
        energyBarControl.ChangeValue((float)this.energy / sumEnergy);
    }

}
