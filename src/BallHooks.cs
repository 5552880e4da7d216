using System;
using UnityEngine;

namespace SolraVio
{
    /// <summary>
    /// Sits on the ball object and hands the engine's contact callbacks to Ball.
    /// </summary>
    public class BallHooks : MonoBehaviour
    {
        public Action<Collider2D> TriggerEnter2D = (other) => { };
        public Action<Collision2D> CollisionEnter2D = (other) => { };
        public Action<Collision2D> CollisionExit2D = (other) => { };

        void OnTriggerEnter2D(Collider2D other)
        {
            TriggerEnter2D(other);
        }

        void OnCollisionEnter2D(Collision2D other)
        {
            CollisionEnter2D(other);
        }

        void OnCollisionExit2D(Collision2D other)
        {
            CollisionExit2D(other);
        }
    }
}
