/*
 * Empty MonoBehaviour component with no fields or methods of its own.
 */
using UnityEngine;

namespace SolraVio
{
    public class AsyncProcessor : MonoBehaviour
    {      

    }
}
