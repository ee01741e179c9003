/*
 * Spawns tableware pieces one at a time at startPos and jumps each one to endPos. It then waits
 * until a piece is placed before it spawns the next. RendomCreateTableware picks a random kind
 * among cup, plate, knife and fork, and it stops offering a kind after four of it, so at most
 * sixteen pieces appear. A static flag links the two classes: a spawn sets it, and
 * Lv2Tool4TablewareUnit clears it through PushTableware when a piece reaches its block. Voice
 * lines play when the running total hits one of two random indices. When no kind is left, the
 * stored callback runs and a sound plays.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Lv2Tool4Tableware : CharacterBase
{

    public Transform startPos;
    public Transform endPos;
    public GameObject cupGO;
    public GameObject plateGO;
    public GameObject KnifeGO;
    public GameObject forkGO;

    /// <summary>
    /// This flag is static, so every instance shares it. A spawn sets it, and PushTableware clears
    /// it when any piece is placed.
    /// </summary>
    static bool createLoopSwitch = false;
    /// <summary>
    /// These are per-kind spawn counts. A kind is no longer offered once its count reaches 4.
    /// </summary>
    private int curCupCount = 0;
    private int curPlateCount = 0;
    private int curKnifeCount = 0;
    private int curForkCount = 0;


    private UnityAction onComplete;
    private List<UnityAction> actionLS;
    public void Step2Action(UnityAction onComplete)
    {
        StartCoroutine(StartAction(onComplete));
    }
    public IEnumerator StartAction(UnityAction onComplete)
    {
        this.onComplete = onComplete;
        // Random.Range with ints gives 0 to 99, so each index is 0 to 8. Each index is compared
        // with the running piece total.
        int index1 = Random.Range(0, 100) / 12;
        int index2 = Random.Range(0, 100) / 12;
        if (index1 == index2)
        {
            // On a tie, the second index is mirrored to 3 to 11 (for example, both 5 gives index2
            // = 6), so the two voice lines never share a piece.
            index2 =Mathf.Abs( index2-11 );
        }
        yield return 0;
        bool isGo = false;
        while (!isGo)
        {
            GameObject tempGO = RendomCreateTableware();
            if (tempGO != null)
            {
                // The collider stays off during the 0.5 s jump, so the piece can't be dragged or
                // hit before it lands.
                tempGO.GetComponent<BoxCollider2D>().enabled = false;
                tempGO.transform.position = startPos.position;
                SendMsg(new PlayAudioMsg("LeftPanelIn", AudioPlayTag.Once));
                yield return tempGO.transform.DOJump(endPos.position, 1f, 1, 0.5f).WaitForCompletion();
                tempGO.GetComponent<BoxCollider2D>().enabled = true;
                
                //语音的判断
                int count = curCupCount + curPlateCount + curKnifeCount + curForkCount;
                if (count == index1)
                {
                    SendMsg(new PlayAudioMsg("6 - giggling", AudioPlayTag.Once));
                }
                else if (count == index2)
                {
                    SendMsg(new PlayAudioMsg("13 - You're a fast learner!", AudioPlayTag.Once));
                }

                // This holds the next spawn until the current piece is pushed onto a block.
                while (createLoopSwitch)
                {
                    yield return new WaitForSeconds(0.1f);
                }
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                isGo = true;
            }
        }

        // This is reached only after every kind has hit its limit of four and the last piece was
        // released.
        yield return new WaitForSeconds(0.5f);
        onComplete();
        SendMsg(new PlayAudioMsg("shine_2", AudioPlayTag.Once));
    }

    /// <summary>
    /// Builds one delegate for each kind still under 4 and hands them to
    /// RandomHelp.CallRandomAction. tGO is assigned only inside those delegates, so the delegate
    /// that runs supplies both the new piece and the count increment.
    /// </summary>
    private GameObject RendomCreateTableware()
    {
        if (actionLS == null)
        {
            actionLS = new List<UnityAction>();
        }
        actionLS.Clear();
        GameObject tGO = null;
        if (curCupCount < 4)
        {
            actionLS.Add(delegate { curCupCount++;
                tGO = Instantiate(cupGO, transform);
            });
        }
        if (curPlateCount < 4)
        {
            actionLS.Add(delegate { curPlateCount++;
                tGO = Instantiate(plateGO, transform);
            });
        }
        if (curKnifeCount < 4)
        {

            actionLS.Add(delegate { curKnifeCount++;
                tGO = Instantiate(KnifeGO, transform);
            });
        }
        if (curForkCount < 4)
        {
            actionLS.Add(delegate { curForkCount++;
                tGO = Instantiate(forkGO, transform);
            });
        }
        // Returning null when all four kinds are used up ends the loop in StartAction.
        if (0 == actionLS.Count)
        {
            return null;
        }
        RandomHelp.CallRandomAction(actionLS.ToArray());
        tGO.GetComponent<SpriteRenderer>().color = Color.white;
        // The flag is set only once a piece exists, so StartAction blocks on it until the piece is
        // placed.
        createLoopSwitch = true;
        return tGO;
    }

    public static void PushTableware()
    {
        createLoopSwitch = false;
    }
}
