using UnityEngine;
using UnityEngine.UI;

namespace SolraVio
{
    /// <summary>
    /// An item of the themes list. Its children are named after the States, and the NeedCoins one
    /// shows the price.
    /// </summary>
    public class MenuTheme
    {
        public enum States
        {
            Active,
            Select,
            NeedCoins,
        }

        private Transform item;

        public MenuTheme(Transform item)
        {
            this.item = item;
            foreach (Transform child in item)
            {
                if (child.name == nameof(States.NeedCoins))
                {
                    CoinsNeed = int.Parse(child.GetComponent<Text>().text);
                }
            }
        }

        public string Name { get { return item.name; } }
        public int CoinsNeed { get; private set; }
        public States CurrentState { get; private set; }

        public void ChangeState(States state)
        {
            CurrentState = state;
            foreach (Transform child in item)
            {
                child.gameObject.SetActive(child.name == state.ToString());
            }
        }
    }
}
