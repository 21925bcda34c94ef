/*
 * Copies onto this transform only the per-frame change in another transform's position and Euler
 * angles, keeping its own starting offset and orientation. Start records the followed pose, and
 * each Update applies the difference since the last recorded pose and then records the new one.
 */
using UnityEngine;

public class MovementFollower : MonoBehaviour
{
    //follow moving object only in the way it moves and rotates

    public Transform followedObject;

    Vector3 previousRotation, previousPosition;

    void Start()
    {
        previousPosition = followedObject.transform.position;
        previousRotation = followedObject.transform.rotation.eulerAngles;
    }

    void Update()
    {
        Vector3 followedTransformPositionDelta = followedObject.transform.position - previousPosition;
        Vector3 followedTransformRotationDelta = followedObject.transform.rotation.eulerAngles - previousRotation;

        this.transform.position += followedTransformPositionDelta;

        Vector3 resultRotation = transform.rotation.eulerAngles + followedTransformRotationDelta;
        transform.rotation = Quaternion.Euler(resultRotation);

        previousPosition = followedObject.transform.position;
        previousRotation = followedObject.transform.rotation.eulerAngles;
    }
}
