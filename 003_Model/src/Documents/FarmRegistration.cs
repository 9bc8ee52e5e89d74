/*
 * Describes a farm's subject, name, address, post, country and owner. For each of cattle, sheep,
 * goats, pigs and equines it then holds two fields: animals on farm and orientation. Every field
 * is a string, including the animal counts, so callers must parse them before doing arithmetic.
 */
namespace Model.Documents
{
    public class FarmRegistration
    {
        public string acSubject { get; set; }
        public string acName3 { get; set; }
        public string acAddress { get; set; }
        public string acPost { get; set; }
        public string acCountry { get; set; }
        public string acOwner { get; set; }
        /// <summary>
        /// Each species uses this same pair of fields, so adding a species means adding both.
        /// </summary>
        public string acAnimalsOnFarmCattle { get; set; }
        public string acOrientationCattle { get; set; }
        public string acAnimalsOnFarmSheep { get; set; }
        public string acOrientationSheep { get; set; }
        public string acAnimalsOnFarmGoat { get; set; }
        public string acOrientationGoat { get; set; }
        public string acAnimalsOnFarmPigs { get; set; }
        public string acOrientationPigs { get; set; }
        public string acAnimalsOnFarmEquine { get; set; }
        public string acOrientationEquine { get; set; }
    }
}
