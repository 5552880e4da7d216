/*
 * Keeps the main camera lined up horizontally with the current level. Initialize places it by the
 * level's ball position. MoveToCurrentLevel tweens it to the current checkpoint and arms a flag.
 * Tick then raises GameEvent.OnNewSpot once the camera arrives. SetToCurrentLevel jumps there
 * instantly and raises nothing.
 */
using UnityEngine;
using Zenject;
using DG.Tweening;
using System;

namespace SolraVio {
    public class CameraCtrl : IInitializable, ITickable {
        Settings settings;
        Transform cam;
        LevelsManager levels;
        Vector3 desirePos;
        bool canCheck;
        public CameraCtrl (LevelsManager levels, Settings settings) {
            this.levels = levels;
            this.settings = settings;
        }
        public void Initialize () {
            cam = Camera.main.transform;
            // Viewport x = 1 is the screen's right edge, so this is that edge's world x;
            // BoundRight is then placed one unit beyond it.
            float rightX = Camera.main.ViewportToWorldPoint (new Vector3 (1f, 0f, Camera.main.nearClipPlane)).x;
            settings.BoundRight.SetPosX (rightX + 1f);
            if (levels.CurrentLevel == null) {
                Debug.LogError ("CurrentLevel is NULL");
            }

            cam.SetPosX (levels.CurrentLevel.BallPos.x + settings.OffSetX);
        }

        public void MoveToCurrentLevel () {
            desirePos = new Vector3 (levels.CurrentCheckPoint.x + settings.OffSetX, cam.position.y, cam.position.z);
            // The 1.4 s tween moves the camera; Tick detects arrival by comparing x against
            // desirePos.
            cam.DOMove (desirePos, 1.4f);
            canCheck = true;
        }

        public void SetToCurrentLevel () {
            // Does not set canCheck, so an instant jump raises no OnNewSpot.
            Camera.main.transform.position = new Vector3 (levels.CurrentCheckPoint.x + settings.OffSetX, cam.position.y, cam.position.z);
        }

        public void Tick () {
            // Fires within 0.3 units of the target, e.g. target 10 and x 9.75; clearing canCheck
            // limits it to once per move.
            if (Math.Abs (cam.position.x - desirePos.x) < 0.3f && canCheck) {
                GameEvent.OnNewSpot ();
                canCheck = false;
            }
        }

        [Serializable]
        public class Settings {
            [SerializeField] Transform boundRight = null;
            [SerializeField] float offSetX = 0f;

            public Transform BoundRight {
                get {
                    return boundRight;
                }
            }

            public float OffSetX {
                get {
                    return offSetX;
                }
            }
        }
    }
}
