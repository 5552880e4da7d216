namespace SolraVio
{
    /// <summary>
    /// The game's ads and rate settings, as their fields' default values.
    /// </summary>
    public class InitData
    {
        public AdsData Ads = new AdsData();
        public RateData Rate = new RateData();
    }
}
