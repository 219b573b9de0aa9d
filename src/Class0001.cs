/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace MarinePlotter {
    public class Class0001 {
        public Class0001() {
        }

    }
}
