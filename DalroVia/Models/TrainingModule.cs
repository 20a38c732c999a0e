/*
 * A course module with its videos and materials, plus display values derived from its score and
 * from whether its video list is open.
 */
using System.Collections.Generic;

namespace DalroVia.Models
{
    public class TrainingModule
    {
        public int PKModuleId { get; set; }
        public string Name { get; set; }
        public string ModuleDirectoryName { get; set; }
        public int ModuleScore { get; set; }
        public bool IsVideoList { get; set; }
        public List<TrainingVideos> TrainingVideos { get; set; }
        public List<TrainingVideoDocument> TrainingMaterials { get; set; }

        public string AccordionIcon
        {
            get { return IsVideoList ? "collapse.png" : "expand.png"; }
        }

        public double GetModuleScore
        {
            // Dividing by 100.0 keeps the result fractional: a score of 75 gives 0.75, where
            // integer division 75 / 100 would give 0.
            get { return ModuleScore / 100.0; }
        }

        public string ModulePercentage
        {
            get { return ModuleScore + "%"; }
        }
    }
}
