/*
 * These are the editing modes for coverage, place names, areas, lines, points, soundings and
 * single vertices of areas and lines. Each member takes its default value, counting from zero in
 * declaration order.
 */
namespace MarinePlotter
{
	/// <summary>
	/// NCO Naigational Coverage Object
	/// </summary>
	public enum NCOMODE
	{
		AddCoverage,
		AddPlaceName,
		EditCoverageDelete,
		EditCoverageAttributes,
		AddArea,
		EditAreaAttributes,
		EditAreaDelete,
		EditAreaMove,
		EditAreaCopy,
		EditAreaPaste,
		EditAreaVertices,
		AddLine,
		EditLineAttributes,
		EditLineDelete,
		EditLineMove,
		EditLineCopy,
		EditLinePaste,
		EditLineSplit,
		EditLineVertices,
		AddPoint,
		EditPointAttributes,
		EditPointDelete,
		EditPointMove,
		EditPointCopy,
		EditPointPaste,
		AddSounding,
		EditSoundingAttributes,
		EditSoundingDelete,
		EditSoundingMove,
		EditSoundingCopy,
		EditSoundingPaste,
		EditAreaPointAppend,
		EditAreaPointInsert,
		EditAreaPointDelete,
		EditAreaPointMove,
		EditLinePointAppend,
		EditLinePointInsert,
		EditLinePointDelete,
		EditLinePointMove,
		/// <summary>
		/// Being the fortieth member, None has the value 39.
		/// </summary>
		None
	}
}
