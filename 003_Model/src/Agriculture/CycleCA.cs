namespace Model.Agriculture
{
    /// <summary>
    /// Crop area as used inside a production cycle, with planting layout and plant counts.
    /// </summary>
    public class CycleCA
    {
        /// <summary>
        /// Production area
        /// </summary>
        public string acCA { get; set; }

        /// <summary>
        /// Field No
        /// </summary>
        public string acField { get; set; }

        /// <summary>
        /// Area
        /// </summary>
        public double anArea { get; set; }

        /// <summary>
        /// Field Id
        /// </summary>
        public int anQId { get; set; }


        /// <summary>
        /// Name
        /// </summary>
        public string acCAName { get; set; }


        /// <summary>
        /// Number of plants
        /// </summary>
        public int anPlantCount { get; set; }


        /// <summary>
        /// Maximum number of plants
        /// </summary>
        public int anPlantCountMax { get; set; }


        /// <summary>
        /// Surface
        /// </summary>
        public string acSurface { get; set; }


        /// <summary>
        /// Planting year
        /// </summary>
        public int anYearPlanted { get; set; }


        /// <summary>
        /// First year of harvest
        /// </summary>
        public int anYearFirstHarvest { get; set; }


        /// <summary>
        /// Planting
        /// </summary>
        public string acPlanting { get; set; }


        /// <summary>
        /// Cultivate
        /// </summary>
        public string acCultivate { get; set; }


        /// <summary>
        /// Distance between stock
        /// </summary>
        public double anDistBtwLine { get; set; }


        /// <summary>
        /// Distance between strips
        /// </summary>
        public double anDistLine { get; set; }


        /// <summary>
        /// Distance between blocks
        /// </summary>
        public double anDistBlock { get; set; }


        /// <summary>
        /// Identifier for planting year
        /// </summary>
        public int anPlantValue { get; set; }


        /// <summary>
        /// Orientation
        /// </summary>
        public string acOrientation { get; set; }


        /// <summary>
        /// Inclination
        /// </summary>
        public int acInclination { get; set; }

        /// <summary>
        /// Kept as a double with no description in this class.
        /// </summary>
        public double anRepVolume { get; set; }

        /// <summary>
        /// Value of inoculated places
        /// </summary>
        public double anInoculatedPlace { get; set; }

        /// <summary>
        /// Select CA
        /// </summary>
        public string acIsSelected { get; set; }

        /// <summary>
        /// Details for the field
        /// </summary>
        public Field fieldDetails { get; set; }

        /// <summary>
        /// Distance from a reference point to this crop area; nothing in this class sets or bounds
        /// it.
        /// </summary>
        public double distanceToCA { get; set; }
    }
}
