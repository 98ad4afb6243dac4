/// <summary>
/// SORT_ORDER_RECENTLY_UPDATED_FIRST is 0, so it is the default order.
/// </summary>
public enum GP_QuestSortOrder {

  // Indicates that quests should be sorted by the most recently updated
  // quests first in the results.
  SORT_ORDER_RECENTLY_UPDATED_FIRST = 0,

  // Indicates that quests should be sorted by the ones that are going to expire
  // the soonest first in the results.
  SORT_ORDER_ENDING_SOON_FIRST      = 1,


}
