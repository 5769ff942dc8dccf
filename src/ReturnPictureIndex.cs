/*
 * Turns a rating slider into star events for RateUsDialog: ReturnIndex sends the star count, and
 * pointer release sends the click event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ReturnPictureIndex : MonoBehaviour ,IPointerUpHandler
{
    public int index;
    public void ReturnIndex()
    {
        // With a 0 to 1 slider, 0.61 gives 3.05, which rounds up to 4 stars; 0 stays 0.
        float stars = this.GetComponent<Slider>().value*5;
      
        this.index = Mathf.CeilToInt(stars);
        Reg.EventDispatcher.DispatchEvent(AppEventType.UpdateRateStar, index);
    }

  public void  OnPointerUp(PointerEventData eventData)
    {
        Reg.EventDispatcher.DispatchEvent(AppEventType.WhereOrNotFirstClick);
    }

}
