using UnityEngine;


    /// <summary>
    /// Plain data holder for one promoted entry: title, link and icon sprite, set in the Inspector.
    /// </summary>
    public class ItemsPromotion :MonoBehaviour
    {
        public string Title;
        public string url;
        public Sprite Icon;
     
    }
