/*
 * Gives items an integer weight and numbers the four controller button images.
 */
namespace FractureHD.LEDSkin
{
    interface WeightedItem
    {
        int Weight { get; }
    }
}

namespace FractureHD
{
    public enum ControllerButtonImages
    {
        A = 0,
        B = 1,
        X = 2,
        Y = 3,
    }
}
