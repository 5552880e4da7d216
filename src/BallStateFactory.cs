/*
 * Maps each BallStates value to a new state built by the container, so every state gets its
 * dependencies injected; any other value fails the assertion.
 */
using Zenject;

namespace SolraVio
{
    public class BallStateFactory
    {
        DiContainer container;

        public BallStateFactory(DiContainer container)
        {
            this.container = container;
        }

        public BallState Create(BallStates state)
        {
            switch (state)
            {
                case BallStates.Start: return container.Instantiate<BallStateStart>();
                case BallStates.Punched: return container.Instantiate<BallStatePunched>();
                case BallStates.Dead: return container.Instantiate<BallStateDead>();
            }
            ModestTree.Assert.That(false);
            return null;
        }
    }
}
