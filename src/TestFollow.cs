/*
 * Each frame after Update, places this object followDistance units along the target's forward
 * direction.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TestFollow : MonoBehaviour
{
    public Transform target;
    public float followDistance;

    void LateUpdate ()
    {
        transform.position = target.position + target.forward * followDistance;

    }
}
