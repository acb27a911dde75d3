/// <summary>
/// Effects show at Medium quality or above; shadows and outlines only at High, the default.
/// </summary>
public static class QualityManager
{
    public static Quality quality = Quality.High;

    public static bool isShowFx()
    {
        return quality >= Quality.Medium;
    }

    public static bool isShowShadowAndOutline()
    {
        return quality >= Quality.High;
    }
}
