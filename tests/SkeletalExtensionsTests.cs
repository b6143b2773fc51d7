/*
 * xUnit tests for the Height extension on Skeleton and the ScaleTo extension on Joint, using
 * skeletons built in code with chosen joint heights and tracking states.
 */
using K_Visor_Viewer;
using Microsoft.Kinect;
using Xunit;

namespace KVisor.Tests
{
    public class SkeletalExtensionsTests
    {
        /// <summary>
        /// A torso chain of 0.7, a left leg of 1.0 and a right leg of 0.9, each joint only along Y.
        /// </summary>
        private static Skeleton StandingSkeleton(int trackedLeftJoints, int trackedRightJoints)
        {
            var skeleton = new Skeleton();
            SetJoints(skeleton, 4, new[] { JointType.Head, JointType.ShoulderCenter, JointType.Spine, JointType.HipCenter }, 1.7f, 1.5f, 1.2f, 1.0f);
            SetJoints(skeleton, trackedLeftJoints, new[] { JointType.HipLeft, JointType.KneeLeft, JointType.AnkleLeft, JointType.FootLeft }, 1.0f, 0.5f, 0.1f, 0.0f);
            SetJoints(skeleton, trackedRightJoints, new[] { JointType.HipRight, JointType.KneeRight, JointType.AnkleRight, JointType.FootRight }, 1.0f, 0.6f, 0.2f, 0.1f);
            return skeleton;
        }

        /// <summary>
        /// Pairs each joint type with the height at the same index, leaving X and Z at zero; the
        /// first `tracked` joints in array order are Tracked and the rest are Inferred.
        /// </summary>
        private static void SetJoints(Skeleton skeleton, int tracked, JointType[] types, params float[] heights)
        {
            for (int i = 0; i < types.Length; i++)
                skeleton.Joints[types[i]] = new Joint
                {
                    Position = new SkeletonPoint { Y = heights[i] },
                    TrackingState = i < tracked ? JointTrackingState.Tracked : JointTrackingState.Inferred
                };
        }

        [Fact]
        public void Height_TakesTheLegWithMoreTrackedJointsAndTheRightOneOnATie()
        {
            // Left has 3 tracked joints against 2 on the right, so the 1.0 leg is expected, plus
            // 0.1 beyond the chain lengths.
            Assert.Equal(0.7 + 1.0 + 0.1, StandingSkeleton(3, 2).Height(), 5);
            // With 2 tracked on each side, the right leg of 0.9 is expected.
            Assert.Equal(0.7 + 0.9 + 0.1, StandingSkeleton(2, 2).Height(), 5);
        }

        [Fact]
        public void ScaleTo_MapsIntoThePixelRangeAndClamps()
        {
            var joint = new Joint { Position = new SkeletonPoint { X = 0.5f, Y = 0.5f, Z = 2f } }.ScaleTo(640, 480);
            var outside = new Joint { Position = new SkeletonPoint { X = 2f, Y = 2f } }.ScaleTo(640, 480);

            // With width 640, X of 0.5 is expected at three quarters of the width.
            Assert.Equal(480f, joint.Position.X);
            // Y is inverted: 0.5 lands at one quarter of 480, so a higher point gets a smaller
            // pixel Y.
            Assert.Equal(120f, joint.Position.Y);
            Assert.Equal(2f, joint.Position.Z);
            // An X of 2 is clamped to the width and a Y of 2 is clamped to zero.
            Assert.Equal(640f, outside.Position.X);
            Assert.Equal(0f, outside.Position.Y);
        }
    }
}
