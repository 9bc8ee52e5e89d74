/*
 * Groups a work order, one of its items and that item's resources, materials, CA rows and
 * parent–child resource links, and answers lookups over them by resource anQId. Each lookup reads
 * the lists directly, so every list a lookup uses must be set first. The two JsonIgnore members
 * are left out of Newtonsoft.Json output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model.Agriculture;
using Newtonsoft.Json;

namespace Model.Manifacturing
{
    public class WoExItemWrapper
    {
        public WoEx woEx { get; set; }
        public WoExItem woExItem { get; set; }
        public List<WoExItemResourcesMaterial> materials { get; set; }
        public List<WoExItemResources> resources { get; set; }
        public IEnumerable<WoExItemResourcesCA> resourcesCAList { get; set; }
        public List<LinkWoExItemRes> linkWoExItemResList { get; set; }

        /// <summary>
        /// Gathers the child ids from links whose parent is item.anQId into a set, then returns the
        /// resources with those ids in list order; duplicate links count once. Example: links 5→7,
        /// 5→9, 5→7 with resources 7, 9 and 11 give 7 and 9.
        /// </summary>
        public List<WoExItemResources> getAllChildsForResource(WoExItemResources item)
        {
            HashSet<int> childsId = new HashSet<int>(linkWoExItemResList.FindAll(x => x.anQIdParentRes == item.anQId).Select(s => s.anQIdChildRes));
            return resources.Where(x => childsId.Contains(x.anQId)).ToList();
        }

        /// <summary>
        /// Returns the first CA row whose anQIdRes equals the resource's anQId, or null when none
        /// does.
        /// </summary>
        public WoExItemResourcesCA getResourceCa(WoExItemResources item)
        {
            return resourcesCAList.FirstOrDefault(x => x.anQIdRes == item.anQId);
        }

        /// <summary>
        /// True when any link names the resource as a child, whatever its parent.
        /// </summary>
        public bool isResourceChild(WoExItemResources item)
        {
            return linkWoExItemResList.Exists(x => x.anQIdChildRes == item.anQId);
        }

        /// <summary>
        /// Returns a new list of the materials whose anQIdRes matches, empty when none do.
        /// </summary>
        public List<WoExItemResourcesMaterial> getAllMaterialForResource(WoExItemResources item)
        {
            return materials.FindAll(x => x.anQIdRes == item.anQId);
        }

        [JsonIgnore]
        public CropArea woExCA { get; set; }
        [JsonIgnore]
        public List<WoExItem> woExItemsForMaterial { get; set; }
    }
}
