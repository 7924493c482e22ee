/*
 * Holds one delayed instruction for the flow menu: a frame count to wait plus a rotation, position
 * and velocity, each stored exactly as passed to the constructor.
 */
using Microsoft.Xna.Framework;

namespace FractureHD.FlowMenu
{
    public sealed class DelayedInstructionSet
    {

        public int FramesToDelay;
        public float Rotation; //in degrees
        public Vector3 Position;
        public Vector3 VelocityToApply;

        public DelayedInstructionSet(int framesToDelay, float rotation, Vector3 position, Vector3 velocityToApply)
        {
            this.FramesToDelay = framesToDelay;
            this.Rotation = rotation;
            this.Position = position;
           
            this.VelocityToApply = velocityToApply;
        }
    }
}
