/*
 * Steps sent with AppEventType.MoveNextGuide; GuideOperatingZone hides its guide on
 * OperatingTipsClicked.
 */
public enum GuideModule
{
    OperatingTipsClicked = 2,
}
