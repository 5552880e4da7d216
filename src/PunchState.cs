namespace SolraVio
{
    /// <summary>
    /// A shown state of the aiming cursor.
    /// </summary>
    public abstract class PunchState
    {
        protected PunchCursor punchCursor;

        public PunchState(PunchCursor punchCursor)
        {
            this.punchCursor = punchCursor;
        }

        public abstract void Start();
        public abstract void Update();
    }
}
