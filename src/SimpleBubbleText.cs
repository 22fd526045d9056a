/*
 * Pops a text bubble in over 0.25 seconds. Alpha rises linearly from 0 to 1 while the scale
 * follows m_scaleAnimationCurve from zero towards 1.15, and SetText fills in the line to show.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SimpleBubbleText : MonoBehaviour {
    [SerializeField] private CanvasGroup m_alphaGroup;
    [SerializeField] private AnimationCurve m_scaleAnimationCurve;
    [SerializeField] private Text m_textToDisplay;

    private void Start() {
        StartCoroutine(AnimationRoutine());
    }

    private IEnumerator AnimationRoutine() {
        float time = 0.25f;

        float elapsed = 0;
        float normalTime = 0;

        while (elapsed < time) {
            m_alphaGroup.alpha = Mathf.Lerp(0, 1, normalTime);
            // The curve's output is the lerp factor, so a curve value of 1 gives a scale of 1.15
            // and values above 1 overshoot.
            m_alphaGroup.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one + Vector3.one * 0.15f, m_scaleAnimationCurve.Evaluate(normalTime));

            yield return new WaitForEndOfFrame();

            elapsed += Time.deltaTime;
            normalTime = elapsed / time;
        }

        // The loop ends before the last step reaches 1, so the final alpha and scale are set here.
        m_alphaGroup.alpha = 1;
        m_alphaGroup.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one + Vector3.one * 0.15f, m_scaleAnimationCurve.Evaluate(1));
    }

    public void SetText(string text) {
        m_textToDisplay.text = text;
    }
}
