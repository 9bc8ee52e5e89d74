using System;

namespace Model.Agriculture
{
    /// <summary>
    /// Field record with areas, irrigation flags and geometry, valid between adValidFrom and
    /// adValidTo.
    /// </summary>
    public class FieldDetails : BaseOfflineObject
    {
        /// <summary>
        /// Field Id
        /// </summary>
        public int anQIdField { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        public string acStatus { get; set; }

        /// <summary>
        /// Type of use
        /// </summary>
        public string acSetOfUse { get; set; }

        /// <summary>
        /// Area
        /// </summary>
        public double? anArea { get; set; }

        /// <summary>
        /// Area net
        /// </summary>
        public double? anAreaNet { get; set; }

        /// <summary>
        /// Irrigated area
        /// </summary>
        public double? anAreaIrrigate { get; set; }

        /// <summary>
        /// Area with inclination over 20
        /// </summary>
        public double? anInclOver20 { get; set; }

        /// <summary>
        /// Area of water reservoirs and plots or facilities for fish production
        /// </summary>
        public double? anAreaWaterWide { get; set; }

        /// <summary>
        /// Area of water reservoirs and plots or facilities for fish production between 1 and 50 m wide
        /// </summary>
        public double? anAreaWaterNarrow { get; set; }

        /// <summary>
        /// Area with landscape features
        /// </summary>
        public double? anAreaNatura2000 { get; set; }

        /// <summary>
        /// Drip irrigation
        /// </summary>
        public string acIrrigateDrop { get; set; }

        /// <summary>
        /// Irrigation by sprinkling
        /// </summary>
        public string acIrrigateBesp { get; set; }

        /// <summary>
        /// Irrigation for micro sprinkling
        /// </summary>
        public string acIrrigateMicroBesp { get; set; }

        /// <summary>
        /// Type of use (Only for tree crops vineyards strawberries) 
        /// </summary>
        public string acFruitTypeOfUse { get; set; }

        /// <summary>
        /// Grass in the rows
        /// </summary>
        public string acGrass { get; set; }

        /// <summary>
        /// Terrace
        /// </summary>
        public string acTerrace { get; set; }

        /// <summary>
        /// Geometry
        /// </summary>
        public string acGeometry { get; set; }

        /// <summary>
        /// Area of not mown pasture
        /// </summary>
        public double? anAreaNotMownPasture { get; set; }

        /// <summary>
        /// Area of mulch lawn
        /// </summary>
        public double? anAreaMulch { get; set; }

        /// <summary>
        /// Origin of this vineyard
        /// </summary>
        public string acWineOrigin { get; set; }

        /// <summary>
        /// Transformed Geometry
        /// </summary>
        public string acGeometryTransformed { get; set; }

        /// <summary>
        /// Block
        /// </summary>
        public string acBlock { get; set; }
        /// <summary>
        /// Latitude
        /// </summary>
        public double? anLatitude { get; set; }
        /// <summary>
        /// Longitude
        /// </summary>
        public double? anLongitude { get; set; }
        /// <summary>
        /// Ecological importance
        /// </summary>
        public string isEcologicallyImportant { get; set; }
        /// <summary>
        /// Validity bounds are nullable, as in CropArea.
        /// </summary>
        public DateTime? adValidFrom { get; set; }
        public DateTime? adValidTo { get; set; }
        /// <summary>
        /// Text identifier of this detail record, separate from the integer field id anQIdField.
        /// </summary>
        public string acFieldDetailId { get; set; }
        public string acName { get; set; }
        /// <summary>
        /// Nullable ints, so a missing value stays distinct from zero.
        /// </summary>
        public int? anCuttingInterval { get; set; }
        public int? anFarmingProdType { get; set; }
    }
}
