/*
 * Declares two menu alignments: TopLeft, the default value 0, and Center.
 */
namespace ValdaLor
{
    public enum MenuAlignment
    {
        TopLeft,
        Center
    }
}
