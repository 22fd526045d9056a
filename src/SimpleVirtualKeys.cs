/*
 * Maps the keyboard keys Alpha1 to Alpha4 to joystick 1 buttons 3 down to 0, in reverse order, so
 * either input can boost an actor. Any other key maps to KeyCode.None.
 */
using UnityEngine;

public class SimpleVirtualKeys : MonoBehaviour {
    public static KeyCode GetJoystickKey(KeyCode keyboardKey) {
        switch (keyboardKey) {
            case KeyCode.Alpha1:
                return KeyCode.Joystick1Button3;
                
            case KeyCode.Alpha2:
                return KeyCode.Joystick1Button2;
                
            case KeyCode.Alpha3:
                return KeyCode.Joystick1Button1;
                
            case KeyCode.Alpha4:
                return KeyCode.Joystick1Button0;
        }

        return KeyCode.None;
    }
}
