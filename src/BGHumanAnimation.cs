/*
 * Drives an ambient character's Animator. The character either walks toward a leave point after a
 * random delay, or stays in place and cycles idle gestures picked by animationType. Start chooses
 * the mode from moveFlg and records the starting position and rotation. Update then moves the
 * walker each frame or times the next gesture, and OffAnimationFlg, run through Invoke after each
 * gesture, snaps the transform back and rolls a new wait. HitAttack, LoseAnimation and
 * WindAnimation let other code trigger one-off reactions through the same Animator.
 */
using UnityEngine;

public class BGHumanAnimation : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so the public reaction methods rely on Start having run first.
    /// </summary>
    private Animator anime;
    /// <summary>
    /// Set in the Inspector to make this a walker. Start clears it and StartMove sets it again, so
    /// Update only moves the character once the delay has passed.
    /// </summary>
    public bool moveFlg;
    public Vector3 NPCLeavePos;
    public float moveSpeed;
    /// <summary>
    /// Rotation at Start, restored by OffAnimationFlg.
    /// </summary>
    private Quaternion qua;

    /// <summary>
    /// Selects the idle behaviour in both Start and Update; values with no Update case fall through
    /// to the periodic reset.
    /// </summary>
    public int animationType;
    private int rand;
    /// <summary>
    /// Position at the end of Start; OffAnimationFlg and type 10 write it back.
    /// </summary>
    private Vector3 defaltPos;
    /// <summary>
    /// animationTime is the random wait before the next gesture, and animationAddTime counts up
    /// toward it.
    /// </summary>
    private float animationTime;
    private float animationAddTime;

    /// <summary>
    /// True while a gesture plays; it freezes the timer until OffAnimationFlg clears it.
    /// </summary>
    private bool animationFlg;
    private float resetTime;

    //--------------------------------------------------------------------------

    void Start()
    {
        anime = GetComponent<Animator>();
        qua = transform.rotation;

        if (moveFlg)
        {
            // This is the float overload of Random.Range, so the speed is any value from 0.811 to
            // 1.22 units per second.
            moveSpeed = Random.Range(0.811f, 1.22f);
            moveFlg = false;
            float startTime = Random.Range(0, 5.55f);
            // Invoke calls by method name, so renaming StartMove breaks the delayed start without
            // a compile error.
            Invoke("StartMove", startTime);
        }
        else
        {
            // Both bounds become floats, giving a wait from 2 to 5.55 seconds.
            animationTime = Random.Range(2, 5.55f);
            switch (animationType)
            {
                case 0://休憩
                    // Integer Random.Range excludes the upper bound, so rand is 0 or 1; on 0 the
                    // Animator keeps its default state.
                    rand = Random.Range(0, 2);
                    switch (rand)
                    {
                        case 1:
                            anime.Play("S_IDLE_B");
                            break;
                    }
                    break;
                case 2://見回す
                    anime.Play("S_Looking_around");
                    break;
                case 3://眠る
                    anime.Play("S_Sleeping");
                    break;
                case 4://物乞い
                    anime.Play("S_Panhandle");
                    break;
                case 5://バトル
                    anime.Play("battle_Idle");
                    break;
                case 6://ドリンク密談
                    anime.Play("S_Sitinhg_Talking_A");
                    break;
                case 8:
                    anime.Play("S_making_item");
                    break;
                case 11:
                    rand = Random.Range(0, 2);
                    switch (rand)
                    {
                        case 0:
                            anime.Play("S_IDLE_A");
                            break;
                        case 1:
                            anime.Play("S_IDLE_B");
                            break;
                    }
                    break;
            }
        }
        // Recorded before any movement, since the walker only moves once StartMove has run.
        defaltPos = transform.position;
    }

    //--------------------------------------------------------------------------

    private void StartMove()
    {
        moveFlg = true;
        anime.Play("M_walk");
    }

    public void HitAttack()
    {
        // rand runs from 0 to 2, so anger plays one time in three; other results leave the current
        // animation.
        rand = Random.Range(0, 3);
        switch (rand)
        {
            case 0:
                anime.Play("S_anger");
                break;
        }
    }

    public void LoseAnimation()
    {
        // Four outcomes: one for each of the two animations, and two that play nothing.
        rand = Random.Range(0, 4);
        switch (rand)
        {
            case 0:
                anime.Play("S_Desperation");
                break;
            case 1:
                anime.Play("S_Disappoined");
                break;
        }
    }

    public void WindAnimation(int NPCID)
    {
        // Five outcomes. Cases 0 to 2 play only when column 16 of this NPC's row in
        // NPCData.NPCBaseDatas is not 1. Case 3 always greets, and case 4 does nothing.
        rand = Random.Range(0, 5);
        switch (rand)
        {
            case 0:
                if (NPCData.NPCBaseDatas[NPCID, 16] != 1)
                {
                    anime.Play("S_salute_B");
                }
                break;
            case 1:
                if (NPCData.NPCBaseDatas[NPCID, 16] != 1)
                {
                    anime.Play("1H_banging_shield 0");
                }
                break;
            case 2:
                if (NPCData.NPCBaseDatas[NPCID, 16] != 1)
                {
                    anime.Play("S_anger");
                }
                break;
            case 3:
                anime.Play("S_Greeting");
                break;
        }
    }

    //--------------------------------------------------------------------------

    void Update()
    {
        if (moveFlg)
        {
            // LookAt turns the character to face the leave point, so Translate along local forward
            // moves it straight toward that point at moveSpeed units per second.
            transform.LookAt(NPCLeavePos);
            transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
        }
        else
        {
            switch (animationType)
            {
                case 0://休憩
                    if (!animationFlg)
                    {
                        // Each gesture type repeats the same cycle: count up to the random wait,
                        // play one clip, freeze the timer with animationFlg, and let
                        // OffAnimationFlg reset after a fixed delay (3 seconds here).
                        animationAddTime += Time.deltaTime;
                        if (animationAddTime > animationTime)
                        {
                            rand = Random.Range(0, 4);
                            switch (rand)
                            {
                                case 0:
                                    anime.Play("S_yawn");
                                    break;
                                case 1:
                                    anime.Play("S_boring");
                                    break;
                                case 2:
                                    anime.Play("S_Thinking");
                                    break;
                                case 3:
                                    anime.Play("S_Stretching");
                                    break;
                            }
                            animationFlg = true;
                            Invoke("OffAnimationFlg", 3);
                        }
                    }
                    break;
                case 1:
                    if (!animationFlg)
                    {
                        animationAddTime += Time.deltaTime;
                        if (animationAddTime > animationTime)
                        {
                            // Results 0 and 2 both play S_Reject, which makes it one in three.
                            // Result 3 plays nothing but still starts the 3-second wait.
                            rand = Random.Range(0, 6);
                            switch (rand)
                            {
                                case 0:
                                    anime.Play("S_Reject");
                                    break;
                                case 1:
                                    rand = Random.Range(0, 2);
                                    if (rand == 0)
                                    {
                                        anime.Play("S_Talking_A");
                                    }
                                    else
                                    {
                                        anime.Play("S_Talking_B");
                                    }
                                    break;
                                case 2:
                                    anime.Play("S_Reject");
                                    break;
                                case 3:
                                    break;
                                case 4:
                                    anime.Play("S_Pray_A");
                                    break;
                                case 5:
                                    anime.Play("S_warning");
                                    break;
                            }
                            animationFlg = true;
                            Invoke("OffAnimationFlg", 3);
                        }
                    }
                    break;
                case 5:
                    if (!animationFlg)
                    {
                        animationAddTime += Time.deltaTime;
                        if (animationAddTime > animationTime)
                        {
                            rand = Random.Range(0, 6);
                            switch (rand)
                            {
                                case 0:
                                    anime.Play("Attack1");
                                    break;
                                case 1:
                                    anime.Play("Attack2");
                                    break;
                                case 2:
                                    anime.Play("Attack3");
                                    break;
                                case 3:
                                    anime.Play("Attack4");
                                    break;
                                case 4:
                                    anime.Play("Attack5");
                                    break;
                                case 5:
                                    anime.Play("block");
                                    break;
                            }
                            animationFlg = true;
                            // Attack clips get a 1-second reset, shorter than the other types.
                            Invoke("OffAnimationFlg", 1f);
                        }
                    }
                    break;
                case 7:
                    if (!animationFlg)
                    {
                        animationAddTime += Time.deltaTime;
                        if (animationAddTime > animationTime)
                        {
                            rand = Random.Range(0, 2);
                            switch (rand)
                            {
                                case 0:
                                    anime.Play("S_Eating");
                                    break;
                                case 1:
                                    anime.Play("S_Drinking");
                                    break;
                            }
                            animationFlg = true;
                            Invoke("OffAnimationFlg", 2f);
                        }
                    }
                    break;
                case 10://おじさん
                    // Pins the character to its starting position every frame.
                    transform.position = defaltPos;
                    break;
                default:

                    // All other types, including 2, 3, 4, 6, 8 and 11, play no new gestures here.
                    // They snap back to the start position and rotation every 2 seconds.
                    resetTime += Time.deltaTime;
                    if (resetTime > 2f)
                    {
                        OffAnimationFlg();
                        resetTime = 0f;
                    }
                    break;
            }
        }
    }

    private void OffAnimationFlg()
    {
        // Undoes any position or rotation change from the last clip, then rolls a new 2 to 5.55
        // second wait and restarts the timer from zero.
        transform.position = defaltPos;
        transform.rotation = qua;
        animationTime = Random.Range(2, 5.55f);
        animationAddTime = 0f;
        animationFlg = false;
    }
}
