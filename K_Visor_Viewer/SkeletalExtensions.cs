using System;
using System.Linq;
using Microsoft.Kinect;

namespace K_Visor_Viewer
{
    public static class SkeletalExtensions
    {
        /// <summary>
        /// Estimated height in skeleton-space meters: the head→shoulder→spine→hip chain, plus the
        /// leg with more tracked joints, plus 0.1. A tie picks the right leg. Untracked joints
        /// still count with their inferred positions.
        /// </summary>
        public static double Height(this Skeleton skeleton)
        {
            var head = skeleton.Joints[JointType.Head];
            var shoulderCenter = skeleton.Joints[JointType.ShoulderCenter];
            var spine = skeleton.Joints[JointType.Spine];
            var hipCenter = skeleton.Joints[JointType.HipCenter];

            var hipLeft = skeleton.Joints[JointType.HipLeft];
            var hipRight = skeleton.Joints[JointType.HipRight];
            var kneeLeft = skeleton.Joints[JointType.KneeLeft];
            var kneeRight = skeleton.Joints[JointType.KneeRight];
            var ankleLeft = skeleton.Joints[JointType.AnkleLeft];
            var ankleRight = skeleton.Joints[JointType.AnkleRight];
            var footLeft = skeleton.Joints[JointType.FootLeft];
            var footRight = skeleton.Joints[JointType.FootRight];

            var numOfTrackedLeft = NumberOfTrackedJoints(hipLeft, kneeLeft, ankleLeft, footLeft);
            var numOfTrackedRight = NumberOfTrackedJoints(hipRight, kneeRight, ankleRight, footRight);
            var legLength = numOfTrackedLeft > numOfTrackedRight
                ? Length(hipLeft, kneeLeft, ankleLeft, footLeft)
                : Length(hipRight, kneeRight, ankleRight, footRight);

            // E.g. a 0.7 torso chain and a 0.9 leg give 1.7.
            return Length(head, shoulderCenter, spine, hipCenter) + legLength + 0.1;
        }

        /// <summary>
        /// The same torso chain as Height, without legs or the fixed addition.
        /// </summary>
        public static double UpperHeight(this Skeleton skeleton)
        {
            var head = skeleton.Joints[JointType.Head];
            var shoulderCenter = skeleton.Joints[JointType.ShoulderCenter];
            var spine = skeleton.Joints[JointType.Spine];
            var hipCenter = skeleton.Joints[JointType.HipCenter];

            return Length(head, shoulderCenter, spine, hipCenter);
        }

        #region Bonus methods

        /// <summary>
        ///     Calculates the distance between two joints
        /// </summary>
        /// <param name="p1">The first joint</param>
        /// <param name="p2">The second joint</param>
        /// <returns>The distance between the joints.</returns>
        public static double Length(Joint p1, Joint p2)
        {
            return Math.Sqrt(Math.Pow(p1.Position.X - p2.Position.X, 2) + Math.Pow(p1.Position.Y - p2.Position.Y, 2) +
                             Math.Pow(p1.Position.Z - p2.Position.Z, 2));
        }

        /// <summary>
        ///     Calculates the length of a series of joints
        /// </summary>
        /// <param name="joints">Comma seperated list of joints</param>
        /// <returns>The length of the joints in the list.</returns>
        public static double Length(params Joint[] joints)
        {
            // Fewer than two joints gives 0.
            double total = 0;
            for (int i = 0; i < joints.Length - 1; i++)
            {
                total += Length(joints[i], joints[i + 1]);
            }
            return total;
        }

        /// <summary>
        ///     Calculates how many of the specified joints are tracked
        /// </summary>
        /// <param name="joints">Comma seperated list of joints</param>
        /// <returns>The number of tracked joints.</returns>
        public static int NumberOfTrackedJoints(params Joint[] joints)
        {
            return joints.Count(joint => joint.TrackingState == JointTrackingState.Tracked);
        }

        /// <summary>
        ///     Scales the joint based on the provided width and height
        ///     This assumes a maxX and maxY of 1.0f;
        /// </summary>
        /// <param name="joint">The joint to be scaled.</param>
        /// <param name="width">The image width</param>
        /// <param name="height">The image height</param>
        /// <returns>A new joint instance scaled to the provided width and height</returns>
        public static Joint ScaleTo(this Joint joint, int width, int height)
        {
            return ScaleTo(joint, width, height, 1.0f, 1.0f);
        }

        /// <summary>
        ///     Scales the joint based on the provided width and height
        /// </summary>
        /// <param name="joint">The joint to be scaled</param>
        /// <param name="width">The image width</param>
        /// <param name="height">The image height</param>
        /// <param name="skeletonMaxX">The maximum X value a skeletal point can have in your application</param>
        /// <param name="skeletonMaxY">The maximum Y value a skeletal point can have in your application</param>
        /// <returns>A new joint instance scaled to the provided width and height</returns>
        public static Joint ScaleTo(this Joint joint, int width, int height, float skeletonMaxX, float skeletonMaxY)
        {
            var position = new SkeletonPoint
            {
                X = Scale(width, skeletonMaxX, joint.Position.X),
                Y = Scale(height, skeletonMaxY, -joint.Position.Y),
                Z = joint.Position.Z
            };

            // Joint is a struct, so only this copy changes; the caller's joint is untouched.
            joint.Position = position;
            return joint;
        }

        /// <summary>
        /// Maps [-maxSkeleton, maxSkeleton] onto [0, maxPixel] and clamps. E.g. maxPixel 640,
        /// maxSkeleton 1, position 0.5: 320·0.5+320 = 480.
        /// </summary>
        private static float Scale(int maxPixel, float maxSkeleton, float position)
        {
            var value = (maxPixel/maxSkeleton/2f)*position + maxPixel/2f;

            if (value > maxPixel)
                return maxPixel;

            return value < 0 ? 0 : value;
        }

        #endregion
    }
}
