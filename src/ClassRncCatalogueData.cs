/*
 * Two plain data holders: a chart catalogue entry with scale, N/S/W/E bounds and file names, and a
 * record of six version strings. Every string starts as empty, not null.
 */
using System;

namespace MarinePlotter {
    public class ClassRncCatalogueData {

        public UInt32 scale;
        public Double latN, latS, lonW, lonE;
        public String title = "", chartPath = "", zipFile = "";

        public ClassRncCatalogueData() { }

    }

    public class ClassRncVersion {
        public String cede = "", cedn = "", cedd = "";
        public String ntme = "", ntmn = "", ntmd = "";

        public ClassRncVersion() { }
    }
}
