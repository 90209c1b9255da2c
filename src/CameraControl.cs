/*
 * Keeps the camera above the midpoint of two tracked transforms and raises it high enough to frame
 * both, easing toward that spot each frame. Init must supply both transforms, and until it does
 * LateUpdate leaves the camera where it is.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

    Camera thisCamera;

    Transform selfGyroT;
    Transform enemyGyroT;




	// Use this for initialization
	void Start () {
        thisCamera = this.GetComponent<Camera>();
    }
	
	// Update is called once per frame
	void Update () {
	}

    void LateUpdate()
    {
        //从两个角色的位置计算相机的位置
        if (selfGyroT != null && enemyGyroT != null)
        {
            var pos = (selfGyroT.position - enemyGyroT.position) / 2 + enemyGyroT.position;
            //计算两个角色对应以横向xz距离为高度的相机高度
            float xDistance = Mathf.Abs(selfGyroT.position.x - enemyGyroT.position.x);
            float zDistance = Mathf.Abs(selfGyroT.position.z - enemyGyroT.position.z);
            // With a 60 degree field of view and an x gap of 20, the height is 20 / tan 30° + 30 ≈
            // 64.6.
            var cameraHeight = xDistance / Mathf.Tan(thisCamera.fieldOfView / 2 * Mathf.Deg2Rad) + 30;
            if (zDistance > xDistance)
            {
                cameraHeight = (zDistance / Mathf.Tan(thisCamera.fieldOfView / 2 * Mathf.Deg2Rad) + 30) / (thisCamera.aspect);
            }

            var cameraPos = new Vector3(pos.x, cameraHeight, pos.z);

            ////从当前位置x分度插值靠近目标位置
            var smoothPos = Vector3.Lerp(this.transform.position, cameraPos, 0.03f);
            this.transform.position = smoothPos;
        }
    }

    public void Init(Transform selfGyroT,Transform enemyGyroT)
    {
        this.selfGyroT = selfGyroT;
        this.enemyGyroT = enemyGyroT;
    }
}
