/*
 * Holds a set of section numbers for constant-time membership checks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace InfiniteRunner.InfiniteObjects
{

    public class SectionList
    {
        public HashSet<int> sections;

        /// <summary>
        /// Duplicate entries are stored once, so Count may be smaller than the input list.
        /// </summary>
        public SectionList(List<int> sectionArray)
        {
            sections = new HashSet<int>();
            for (int i = 0; i < sectionArray.Count; i++)
            {
                sections.Add(sectionArray[i]);
            }
        }

        public bool ContainsSection(int section)
        {
            return sections.Contains(section);
        }
        public int Count()
        {
            return sections.Count;
        }
    }

}
