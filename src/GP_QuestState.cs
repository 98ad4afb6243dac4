/// <summary>
/// Numbering starts at 1, so 0 is not a quest state. Only STATE_ACCEPTED counts toward the accepted
/// quests in the tray.
/// </summary>
public enum GP_QuestState {
  // The quest is not yet available and cannot be accepted, but will be
  // available soon. The due date and time for the quest may not yet be set.
  STATE_UPCOMING = 1,

  // The quest is available to be accepted.
  STATE_OPEN = 2,

  // The quest is active and has been accepted by the player. This quest will
  // count towards the total accepted quests in the quest tray.
  STATE_ACCEPTED = 3,

  // When a quest has been completed, its details end up in this state.
  STATE_COMPLETED = 4,

  // The quest has passed its expiration time before it has been submitted.
  STATE_EXPIRED = 5,

  // The quest was not completed before its expiration time.
  STATE_FAILED = 6,

}
