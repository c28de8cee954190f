// Stand-in for the instrument's BusinessLogic assembly: the region codes the controls start from.
namespace BusinessLogic
{
    /// <summary>ISO 3166 numeric country codes.</summary>
    public enum RegionCode
    {
        US = 840
    }
}
