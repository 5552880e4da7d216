/*
 * Turns a PunchStates value into a new state built by the Zenject container, so each switch
 * restarts its timer; NotShown gives null, and any unlisted value trips the assertion before
 * returning null.
 */
using Zenject;

namespace SolraVio
{
    public class PunchStateFactory
    {
        DiContainer container;

        public PunchStateFactory(DiContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// NotShown has no state object: the cursor is hidden.
        /// </summary>
        public PunchState Create(PunchStates state)
        {
            switch (state)
            {
                case PunchStates.NotShown: return null;
                case PunchStates.Rotate: return container.Instantiate<PunchStateRotate>();
                case PunchStates.Power: return container.Instantiate<PunchStatePower>();
            }
            ModestTree.Assert.That(false);
            return null;
        }
    }
}
