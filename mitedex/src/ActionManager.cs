/*
 * Maps a contravention to an action: a penalty level above 3 gives Supervision, so 4 does but 3
 * gives Appeal.
 */
namespace mitedex
{
    public static class ActionManager
    {
        private static ActionType Decide(Contravention Contravention)
        {
            if (Contravention.PenaltyLevel > 3)
                return ActionType.Supervision;
            else return ActionType.Appeal;
        }
    }
}
