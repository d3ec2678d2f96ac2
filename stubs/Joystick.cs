// Stand-in for Unity Standard Assets' on-screen joystick (UnityStandardAssets.CrossPlatformInput.Joystick): the host sets moveX and moveY.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class Joystick : MonoBehaviour
    {
        public static float moveX, moveY;
    }
}
