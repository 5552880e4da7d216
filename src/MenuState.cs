/*
 * Base for menu states: each holds the handler and must implement Start, while Update and Stop are
 * optional.
 */
namespace SolraVio
{
    public abstract class MenuState
    {
        protected MenuHandler menuHandler;

        public MenuState(MenuHandler menuHandler)
        {
            this.menuHandler = menuHandler;
        }
        public abstract void Start();
        public virtual void StartWithCoroutine() { }
        public virtual void Update() { }
        public virtual void Stop() { }
    }
}
