/*
 * Bundles the wine and oil lookup lists into one plain object: cellars, sorts, bottled wines,
 * containers, scales, work orders and more. Unlike BookCoded, it does not extend
 * BaseOfflineObject, and its property names start in lower case. wineTypes reuses the WineType
 * class from Model.BookCodedModel. Four element types are declared below. Any list left unset is
 * null.
 */
using System.Collections.Generic;
using Model.Wine;

namespace Model.BookCodedWine
{
    public class BookCodedWine
    {
        public IEnumerable<Cellar> wineCellars { get; set; }
        public IEnumerable<WineSort> wineSorts { get; set; }
        public IEnumerable<BottledWine> bottleWines { get; set; }
        public IEnumerable<FixedAsset> fixedAsset { get; set; }
        public IEnumerable<BottledType> bottleTypes { get; set; }
        public IEnumerable<WineOrigin> wineOrigin { get; set; }
        public IEnumerable<Model.BookCodedModel.WineType> wineTypes { get; set; }
        public IEnumerable<WineIdent> wineIdent { get; set; }
        public IEnumerable<WineQuality> wineQuality { get; set; }
        public IEnumerable<WineScale> wineScale { get; set; }
        public IEnumerable<WineScaleContent> wineScaleContent { get; set; }
        public IEnumerable<WineContainerTemp> wineContainersTemperature { get; set; }
        public IEnumerable<WineContainerType> wineContainersTypes { get; set; }
        public IEnumerable<WineWorkOrderOffline> wineWorkOrder { get; set; }
        public IEnumerable<OilQuality> oilQuality { get; set; }
    }

    /// <summary>
    /// A quality grade for oil, holding its own anQId, a code and a name.
    /// </summary>
    public class OilQuality
    {
        public int anQId { get; set; }
        public string acOilQuality { get; set; }
        public string acOilQualityName { get; set; }
    }

    /// <summary>
    /// A container type with a code, a name, an acType and an acIsDouble value held as text.
    /// </summary>
    public class WineContainerType
    {
        public int anQId { get; set; }
        public string acCode { get; set; }
        public string acName { get; set; }
        public string acType { get; set; }
        public string acIsDouble { get; set; }
    }

    /// <summary>
    /// A quality grade for wine, with anQId, a code and a name, the same shape as OilQuality.
    /// </summary>
    public class WineQuality
    {
        public int anQId { get; set; }
        public string acCode { get; set; }
        public string acName { get; set; }
    }

    /// <summary>
    /// Sugar, acid and pH levels are ints, so a fractional reading such as a pH of 3.4 cannot be
    /// held. Start and end temperatures appear both as text, in adTempStart and adTempEnd, and as
    /// ints.
    /// </summary>
    public class WineWorkOrderOffline : BaseOfflineObject
    {
        public int anSugarLevel { get; set; }
        public string acSugarLevelUM { get; set; }
        public int anAcidLevel { get; set; }
        public int anPHLevel { get; set; }
        public string acInitialSulph { get; set; }
        public string acNote { get; set; }
        public string adTempStart { get; set; }
        public string adTempEnd { get; set; }
        public int anTempStart { get; set; }
        public int anTempEnd { get; set; }
    }
}
