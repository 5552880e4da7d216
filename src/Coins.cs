using UnityEngine;

namespace SolraVio
{
    /// <summary>
    /// A level's coins: its children are the coin triggers, each worth Value.
    /// </summary>
    public class Coins : MonoBehaviour
    {
        [SerializeField] int value;

        public int Value { get { return value; } }
    }
}
