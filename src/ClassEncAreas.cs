/*
 * Keeps a list of area records and looks one up by matching a vector's points against each
 * record's outline and hole points. UpdateItems refreshes every record's item from
 * ClassSymbolTables.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MarinePlotter {
    public class ClassEncAreas {
        public List<ClassAreaData> List = new List<ClassAreaData>();

        public ClassEncAreas() { }

        /// <summary>
        /// Returns the first area whose outline has the same point count as vector and shares a
        /// point with it. A match is either the same lon/lat at the same index k, or any hole point
        /// equal to vector's point k. One shared point is enough. Comparisons use exact double
        /// equality. Null comes back if nothing matches or List is empty.
        /// </summary>
        public ClassAreaData FindArea(ClassVector vector) {

            foreach (ClassAreaData areaData in List) {
                if (vector.List.Count == areaData.areaVector.List.Count) {
                    for (int k = 0; k < vector.List.Count; k++) {
                        double llon = vector.List[k].lon;
                        double llat = vector.List[k].lat;
                        if ((llon == areaData.areaVector.List[k].lon) &&
                            (llat == areaData.areaVector.List[k].lat))
                            return areaData;

                        foreach (ClassVector vectorHole in areaData.areaVector.holeVectors) {
                            for (int j = 0; j < vectorHole.List.Count; j++) {
                                // Every point of each stored hole is compared against the
                                // vector's point at index k.
                                if ((llon == vectorHole.List[j].lon) &&
                                    (llat == vectorHole.List[j].lat))
                                    return areaData;
                            }
                        }
                    }

                }
            }
            return null;
        }

        public void UpdateItems() {
            // Recomputes item for every stored area. Areas added afterwards keep their current
            // item until this runs again.
            foreach (ClassAreaData iter in List) {
                iter.item = ClassSymbolTables.GetItem(iter);
            }
        }
    }
}
