/*
 * Minifig tags an object with a MinifigType id, and MinifigAccessory parents its own object to a
 * humanoid bone chosen by its AccessoryType. Attach asks the Animator for the bone that
 * GetBoneForAccessory picks. AttachToBone then snaps the accessory onto that bone by resetting its
 * local position, rotation and scale.
 */
using UnityEngine;

public class Minifig : MonoBehaviour {

    public MinifigType id;
}

public class MinifigAccessory : MonoBehaviour {
    public AccessoryType type;

    public void Attach(Animator animator) {
        Transform bone = animator.GetBoneTransform(GetBoneForAccessory(type));
        AttachToBone(bone);
    }

    public void AttachToBone(Transform bone) {
        transform.parent = bone;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        // A local scale of one makes the accessory take on the bone's scale instead of keeping its
        // own world size.
        transform.localScale = Vector3.one;
    }

    public void SetTypeFromString(string typeName) {
        type = typeName.GetEnumFromString<AccessoryType>();
    }

    public static HumanBodyBones GetBoneForAccessory(AccessoryType type) {
        switch (type) {
            case AccessoryType.Head: {
                    return HumanBodyBones.Head;
                }
            case AccessoryType.Body: {
                    return HumanBodyBones.Spine;
                }
            case AccessoryType.LeftHand: {
                    return HumanBodyBones.LeftHand;
                }
            case AccessoryType.RightHand: {
                    return HumanBodyBones.RightHand;
                }
            case AccessoryType.RightFoot: {
                    return HumanBodyBones.RightFoot;
                }
            case AccessoryType.LeftFoot: {
                    return HumanBodyBones.LeftFoot;
                }
            // Any AccessoryType without its own case falls back to the head bone, the same bone
            // that Head uses.
            default: {
                    return HumanBodyBones.Head;
                }
        }
    }
}
