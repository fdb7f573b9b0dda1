/*
 * Shows a tutorial board while the main character stands in this trigger. At start and at each
 * level start, the board and related effects are reset through StopSizeChange(0) and StopMove,
 * which parks the board at the enabler's position. Entering grows them to size 1 and slides the
 * board to its original local position, and leaving reverses both. Each fade lasts in proportion
 * to the size change still to go, so an interrupted fade continues at the same rate.
 */
using UnityEngine;
using System.Collections;

public class TutorialEnabler : MonoBehaviour
{
    public Effect TutorailTextMeshEffect;
    public Effect[] RelatedEffectsArr;
    public float FadeDuration;

    private Vector3 _enablerPos;
    private Vector3 _boardPos;

    private void Start()
    {
        CoreManager.Instance.OnGameStateEvent += new CoreManager.HandlerOnGameState(onGameState);
        _boardPos = TutorailTextMeshEffect.transform.localPosition;
        _enablerPos = transform.localPosition;
        // Takes the board's z so the board only travels in x and y between the two points.
        _enablerPos.z = _boardPos.z;
        StartCoroutine(iStart());
    }

    private IEnumerator iStart()
    {
        yield return new WaitForFixedUpdate();
        TutorailTextMeshEffect.StopSizeChange(0f);
        TutorailTextMeshEffect.StopMove(_enablerPos);
        for (int i = 0; i < RelatedEffectsArr.Length; ++i)
        {
            RelatedEffectsArr[i].StopSizeChange(0f);
        }
    }

    protected virtual void OnDestroy()
    {
        // Removes the handler added in Start; a new delegate wrapping the same method matches the
        // one subscribed.
        CoreManager.Instance.OnGameStateEvent -= new CoreManager.HandlerOnGameState(onGameState);
    }

    private void onGameState(GameState state)
    {
        switch(state)
        {
        case GameState.LevelStarted:
            TutorailTextMeshEffect.StopSizeChange(0f);
            TutorailTextMeshEffect.StopMove(_enablerPos);
            for (int i = 0; i < RelatedEffectsArr.Length; ++i)
            {
                RelatedEffectsArr[i].StopSizeChange(0f);
            }
            break;
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag(GameSceneManager.Instance.MainCharacterTag))
        {
            // Example: with SizeCurRate 0.25 and FadeDuration 2, growing takes (1 - 0.25) * 2 =
            // 1.5 s.
            float duration = (1f - TutorailTextMeshEffect.SizeCurRate) * FadeDuration;
            TutorailTextMeshEffect.StartSizeChangeTo(1f, duration);
            TutorailTextMeshEffect.StartMoveTo(_boardPos, duration);
            for (int i = 0; i < RelatedEffectsArr.Length; ++i)
            {
                RelatedEffectsArr[i].StartSizeChangeTo(1f, duration);
            }
        }
    }

    private void OnTriggerExit(Collider c)
    {
        if (c.CompareTag(GameSceneManager.Instance.MainCharacterTag))
        {
            // Shrinking from rate 1 takes the full FadeDuration, and from rate 0.4 takes 0.4 of
            // it.
            float duration = TutorailTextMeshEffect.SizeCurRate * FadeDuration;
            TutorailTextMeshEffect.StartSizeChangeTo(0f, duration);
            TutorailTextMeshEffect.StartMoveTo(_enablerPos, duration);
            for (int i = 0; i < RelatedEffectsArr.Length; ++i)
            {
                RelatedEffectsArr[i].StartSizeChangeTo(0f, duration);
            }
        }
    }
}
