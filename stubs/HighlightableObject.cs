// Replaces the highlighting plugin's HighlightableObject. The glow is a render effect, so this
// stand-in only keeps whether, and in which colours, the object is lit.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    public bool constantly, flashing;
    public Color constantColor, flashingFrom, flashingTo;

    public void ConstantOn(Color color)
    {
        constantly = true;
        constantColor = color;
    }

    public void ConstantOff() => constantly = false;

    public void FlashingOn(Color color1, Color color2)
    {
        flashing = true;
        flashingFrom = color1;
        flashingTo = color2;
    }

    public void FlashingOff() => flashing = false;
}
