/*
 * Declares a single conversion operation that takes a system connection and a work id.
 */
using DaldaLia.M5.DataAccessContract;

namespace DaldaLia.M5.BusinessLogic.DrawingToRTouch50Converter
{
    public interface IDrawingToRTouch50Converter
    {
        void Convert(IRaSystemConnection connection, int workId);
    }
}
