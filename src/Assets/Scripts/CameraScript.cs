using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class CameraScript : MonoBehaviour
{
    public Transform player;

    public CameraScript()
        : base()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        float num = this.player.transform.position.x;
        var transform = this.gameObject.transform;
        var position = transform.position;
        float num2;
        position.x = num2 = num;
        Vector3 vector;
        transform.position = vector = position;
        num = this.player.transform.position.y;
        var transform2 = this.gameObject.transform;
        var position2 = transform2.position;
        float num3;
        position2.y = num3 = num;
        Vector3 vector2;
        transform2.position = vector2 = position2;
    }

    public virtual void Main()
    {
    }
}
