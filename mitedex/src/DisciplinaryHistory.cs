/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace mitedex
{
    public class DisciplinaryHistory
    {
        public DisciplinaryHistory()
        {
        }
    }
}
