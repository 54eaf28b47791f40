using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BravoRa.Stream
{
    /// <summary>
    /// View and projection for a follow camera. A shared offset is eased between the first- and
    /// third-person offsets.
    /// </summary>
    public class Camera
    {
        public Viewport viewport;
        public Vector3 cameraPosition;
        public Vector3 lookAtPosition;
        public Vector3 upVec;
        /// <summary>
        /// Static, so every Camera instance and SetCameraLocation share one offset.
        /// </summary>
        public static Vector3 offset = new Vector3(0.0f);
        public Vector3 firstPersonOffset = new Vector3(0.0f, 0.0f, 0.0f);
        public Vector3 thirdPersonOffset = new Vector3(400.0f, 900.0f, 400.0f);

        public Vector3 fixedPosition = new Vector3(1.0f);
        public Vector3 fixedPosition2 = new Vector3(50.0f, 50000.0f, 50.0f);
        public enum CameraMode { FirstPerson, ThirdPerson, FixedPosition, FixedPosition2, EDIT = FirstPerson, GAMEOVER = FixedPosition };
        public CameraMode mode = CameraMode.FirstPerson;

        public Camera()
        {
            viewport = new Viewport();
            offset = thirdPersonOffset;
                   
        }

        /// <summary>
        /// Moves the offset 1/100 of the third-person offset per call, so a full change takes about
        /// 100 calls. Pulling back can overshoot the target length by up to one step.
        /// </summary>
        private void UpdateOffset(bool fpvEnabled)
        {
            if (fpvEnabled)
            {
                // Steps straight toward the first-person offset, whatever direction the offset
                // was set in, and stops on it.
                if (offset.Length() > firstPersonOffset.Length())
                {
                    Vector3 toFirstPerson = firstPersonOffset - offset;
                    float step = thirdPersonOffset.Length() / 100.0f;
                    offset = toFirstPerson.Length() > step ? offset + toFirstPerson * (step / toFirstPerson.Length()) : firstPersonOffset;
                }
            }
            else
            {
                if (offset.Length() < thirdPersonOffset.Length())
                {
                    offset += thirdPersonOffset / 100.0f;
                }
            }
        }

        /// <summary>
        /// Overrides the shared offset directly; UpdateOffset then eases it back toward the mode's
        /// target on later calls.
        /// </summary>
        public static void SetCameraLocation(Vector3 cameraLocation)
        {
            offset = cameraLocation;
        }

        public Matrix GetViewMatrix(Vector3 currentPosition, Vector3 normalVector, Vector3 upVector, bool fpvEnabled)
        {
            UpdateOffset(fpvEnabled);
                   
            // Component-wise product: each axis of the offset scales the matching axis of the
            // facing direction.
            cameraPosition = currentPosition - offset * normalVector;
            lookAtPosition = currentPosition + normalVector + offset * normalVector;
         
            // Adding offset.Y tilts the up vector, so the pitch changes as the camera pulls back.
            upVec = upVector + new Vector3(0.0f, offset.Y, 0.0f);
            
            // Keeps the camera from dropping below the followed position's height.
            if (cameraPosition.Y < currentPosition.Y)
                cameraPosition.Y = currentPosition.Y;

            return Matrix.CreateLookAt(cameraPosition, lookAtPosition, upVec);
        }

        public Matrix GetProjectionMatrix()
        {
            // Viewport height must be non-zero. The constructor sets an empty Viewport, so fields
            // must be filled before this is called.
            return Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, (float)viewport.Width / viewport.Height, 0.3f, 100000.0f);
        }
    }
  }
