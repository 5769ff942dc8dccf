using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ReturnPictureIndex : MonoBehaviour ,IPointerUpHandler
{
    public int index;
    public void ReturnIndex()
    {
        float np = this.GetComponent<Slider>().value*5;
      
        this.index = Mathf.CeilToInt(np);
        Reg.EventDispatcher.DispatchEvent(AppEventType.UpdateRateStar, index);
    }

  public void  OnPointerUp(PointerEventData eventData)
    {
        Reg.EventDispatcher.DispatchEvent(AppEventType.WhereOrNotFirstClick);
    }

}
