using UnityEngine;

/// <summary>
/// 弹幕飞行时间到后自动销毁
/// </summary>
public class AutoDestroyControl : MonoBehaviour {

    public float destroyTime = 1;
    private float time;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Time.deltaTime is scaled, so a timeScale of zero holds the object alive.
        time += Time.deltaTime;
        if (time >= destroyTime)
        {
            Destroy(this.gameObject);
        }
    }

   
}
