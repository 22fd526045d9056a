/*
 * Shows a key's label and swaps its icon sprite between normal, pressed and disabled as the actor
 * reports its key state each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleKeyIndicator : MonoBehaviour {
    public enum EKeyState {
        Normal,
        Pressed,
        Disabled,
    }

    [SerializeField] private Image m_keyIcon;
    [SerializeField] private Text m_symbol;
    [SerializeField] private Sprite m_normalSprite;
    [SerializeField] private Sprite m_inactiveSprite;
    [SerializeField] private Sprite m_pressedSprite;

    private EKeyState m_currentState;

    public void SetSymbol(string symbol) {
        m_symbol.text = symbol;
    }

    public void SetIndicatorState(EKeyState state) {
        // Skipping an unchanged state avoids setting the sprite every frame. Because the field
        // starts as Normal, a first Normal request leaves the icon as serialized.
        if (m_currentState == state)
            return;

        m_currentState = state;

        switch (state) {
            case EKeyState.Normal:
                m_keyIcon.sprite = m_normalSprite;
                break;
            case EKeyState.Pressed:
                m_keyIcon.sprite = m_pressedSprite;
                break;
            default:
                m_keyIcon.sprite = m_inactiveSprite;
                break;
        }
    }
}
