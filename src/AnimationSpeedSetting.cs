using UnityEngine;

/// <summary>
/// Sets the play speed of this object's animator.
/// </summary>
public class AnimationSpeedSetting : MonoBehaviour
{
    public float AnimationSpeed = 1.0f;

    void Start()
    {
        GetComponent<Animator>().speed = AnimationSpeed;
    }
}
