/*
 * Walks the hero along +x with its CharacterController each frame while the game status is playing
 * and at least one touch finger is down, setting the animator to run, and to idle otherwise.
 * OnFinishedGame and OnKillHero set a stop flag after which Update does nothing, so their idle or
 * died state stays; the two constants spell those handler names.
 */
using UnityEngine;

/// <summary>
/// Walks the hero along +x while the screen is held during play.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public const string Msg_Finished_Game = "OnFinishedGame";
    public const string Msg_Kill_Hero = "OnKillHero";

    [Header("每秒移动距离")]
    public float speed = 6.0f;

    private CharacterController mController;
    private Animator mAnimator;
    private bool mStopped = false;

    void Awake()
    {
        mController = GetComponent<CharacterController>();
        mAnimator = GetComponent<Animator>();
    }

    void Update()
    {
        if (mStopped)
        {
            return;
        }
        if (TheGame.Instance.IsCanTouchWhenGamePlaying() && Lean.Touch.LeanTouch.Fingers.Count > 0)
        {
            mController.Move(new Vector3(speed * Time.deltaTime, 0, 0));
            mAnimator.SetInteger(PlayerAnimationHelper.StateName, PlayerAnimationHelper.StateValue.Run);
        }
        else
        {
            mAnimator.SetInteger(PlayerAnimationHelper.StateName, PlayerAnimationHelper.StateValue.Idel);
        }
        // 新手引导: passing x = 0 the first time ends the guide
        if (transform.position.x >= 0 && !TheGame.Instance.IsGuideComplete())
        {
            // This is written on the first frame at x 0 or beyond; the check makes later frames
            // skip it.
            GamePlayerPrefs.SetInt(GameData.KeyGameGuide, GameData.GuideComplete);
        }
    }

    private void OnFinishedGame()
    {
        mStopped = true;
        mAnimator.SetInteger(PlayerAnimationHelper.StateName, PlayerAnimationHelper.StateValue.Idel);
    }

    private void OnKillHero()
    {
        mStopped = true;
        mAnimator.SetInteger(PlayerAnimationHelper.StateName, PlayerAnimationHelper.StateValue.Died);
    }
}
