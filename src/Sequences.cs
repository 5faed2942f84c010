/*
 * Builds a DOTween sequence that lifts and turns target together, then squashes it, and plays the
 * whole sequence four times as a yoyo.
 */
using UnityEngine;
using DG.Tweening;
public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start()
    {

        Sequence s = DOTween.Sequence();
        s.Append(target.DOMoveY(2, 1));
        s.Join(target.DORotate(new Vector3(0, 135, 0), 1));
        s.Append(target.DOScaleY(0.2f, 1));
        // Duration is 2 seconds here, so the relative x move spans both steps from time 0.
        s.Insert(0, target.DOMoveX(4, s.Duration()).SetRelative());
        s.SetLoops(4, LoopType.Yoyo);
    }
}
