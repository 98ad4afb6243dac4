/*
 * Drives a unit's skeleton animation and battle sounds. Awake finds the SkeletonAnimation among
 * the children. The battle, highlight and idle animations run on track 0 and the appear animation
 * on track 1. SetAnimation turns a fight result and the unit's role into an animation name and
 * picks a sound from the two ranks.
 */
using System.Collections;
using UnityEngine;

public class UnitAnimationScript : MonoBehaviour
{

    private SkeletonAnimation _skeletonAnimation;
    private string _skinName;

    // Use this for initialization
    void Awake()
    {
        _skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();

        if(!_skeletonAnimation)
        {
            Debug.LogError("UnitAnimationScript; Awake; couldn't find SkeletonAnimation");
        }
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public SkeletonAnimation GetSkeletonAnimation()
    {
        return _skeletonAnimation;
    }

    public void SetToSetupPose()
    {
        _skeletonAnimation.skeleton.SetToSetupPose();
        _skeletonAnimation.state.ClearTracks();
    }

    public void AppearAnimation(float delay)
    {
        // Queued with the time scale at 0, so the whole skeleton stays frozen until the coroutine
        // restores normal speed after the delay.
        _skeletonAnimation.state.SetAnimation(1, "appear", false);
        _skeletonAnimation.timeScale = 0f;
        StartCoroutine(ContinueAppearAnimation(delay));
    }

    IEnumerator ContinueAppearAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);
        _skeletonAnimation.timeScale = 1f;
    }

    public void SetAnimation(int result, bool initiator, int currentRank, int enemyRank)
    {
        string _animation = "static";

        // Results 1 and 2 are mirror cases. For 1 the initiator plays attack_win and the defender
        // hit; for 2 it is the reverse. 0 is a draw, and any other value leaves static.
        switch (result)
        {
            case 1:
                _animation = "attack_win";

                if (!initiator)
                {
                    _animation = "hit";
                }
                break;
            case 0:
                _animation = "attack_draw";
                break;
            case 2:
                _animation = "hit";

                if (!initiator)
                {
                    _animation = "attack_win";
                }
                break;
        }

        // A draw plays the plain hit sound. The winning side checks for a bomb, a miner against a
        // bomb, and a spy against a marshal or flag. Every other name, hit or the static default,
        // plays flag taken, unit explodes against a bomb, or getting hit.
        if (_animation == "attack_draw")
        {
            SoundEngine.Instance.PlayAudio("BattleUnitHit");
        }
        else if (_animation == "attack_win")
        {
            if (currentRank == StrategoConstants.BOMB_RANK)
            {
                SoundEngine.Instance.PlayAudio("BattleBombExplodes");
            }
            else if (currentRank == StrategoConstants.MINER_RANK && enemyRank == StrategoConstants.BOMB_RANK)
            {
                SoundEngine.Instance.PlayAudio("BattleMinerDefeatsBomb");
            }
            else if (currentRank == StrategoConstants.SPY_RANK && (enemyRank == StrategoConstants.MARSHAL_RANK || enemyRank == StrategoConstants.FLAG_RANK))
            {
                SoundEngine.Instance.PlayAudio("BattleSpyDefeatsMarshalOrFlag");
            }
            else
            {
                SoundEngine.Instance.PlayAudio("BattleUnitHit");
            }
        }
        else
        {
            if (currentRank == StrategoConstants.FLAG_RANK)
            {
                SoundEngine.Instance.PlayAudio("BattleFlagTaken");
            }
            else if (enemyRank == StrategoConstants.BOMB_RANK)
            {
                SoundEngine.Instance.PlayAudio("BattleUnitExplodes");
            }
            else
            {
                SoundEngine.Instance.PlayAudio("BattleUnitGettingHit");
            }
        }

        _skeletonAnimation.state.SetAnimation(0, _animation, false);
    }

    public void SetSkin(string skinName)
    {
        _skinName = skinName;
        _skeletonAnimation.skeleton.SetSkin(skinName);
    }

    public void HighlightPice()
    {
        // Resets the pose and clears all tracks first, so no attack or appear animation lingers
        // under the looping glow.
        SetToSetupPose();
        _skeletonAnimation.state.SetAnimation(0, "glow", true);
    }

    public void ShowGlowPulse()
    {
        _skeletonAnimation.state.SetAnimation(0, "glowpulse", true);
    }

    public void SetToIdle()
    {
        _skeletonAnimation.state.SetAnimation(0, "static", true);
    }
}
