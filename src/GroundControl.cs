/*
 * Picks one of the listed ground sprites at random, each with equal chance, and shows it on this
 * object's SpriteRenderer.
 */
using System.Collections.Generic;
using UnityEngine;

// 地面控制
public class GroundControl : MonoBehaviour
{
    public List<Sprite> groundSpritesList = new List<Sprite>(); // 地面Sprite列表

    // 随机选择地面Sprite
    public void RandomGround()
    {
        GetComponent<SpriteRenderer>().sprite = groundSpritesList[Random.Range(0, groundSpritesList.Count)];
    }

}
