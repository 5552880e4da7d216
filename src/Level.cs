/*
 * Holds a level's scene references: start transform, flag collider and coin group. BallPos gives
 * the start's world position as a 2D point.
 */
using UnityEngine;

namespace SolraVio
{
    public class Level : MonoBehaviour
    {
        [SerializeField] Transform ballPos;
        [SerializeField] BoxCollider2D flag;
        [SerializeField] Coins coinObj;

        public Vector2 BallPos { get { return ballPos.position; } }
        public BoxCollider2D Flag { get { return flag; } }
        public Coins CoinObj { get { return coinObj; } }
    }
}
