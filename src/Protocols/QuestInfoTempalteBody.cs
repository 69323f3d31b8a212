/*
 * Derives an EQuestSortType once, when the object is constructed, and then orders instances by
 * that sort type and after it by template id. Sorting a list of these therefore groups quests by
 * category, with template ids ascending inside each group.
 */
using System;

namespace Protocols
{
    // a quest's server state joined with its template, as the quest lists show it
    public class QuestInfoTempalteBody : IComparable<QuestInfoTempalteBody>
    {
        public QuestTemplateBody TemplateBody;
        public QuestInfoBody InfoBody;
        public EQuestSortType SortType;

        public QuestInfoTempalteBody(QuestInfoBody infoBody, QuestTemplateBody templateBody)
        {
            InfoBody = infoBody;
            TemplateBody = templateBody;
            // Guide quests are checked first, so a template whose id is defined in EGuideQuestId
            // sorts as NewPlayer whatever its Catalog is; a null templateBody throws here.
            if (Enum.IsDefined(typeof(EGuideQuestId), templateBody.QuestTemplateId))
            {
                SortType = EQuestSortType.NewPlayer;
                return;
            }
            // Daily and Weekly share one sort type, and any other Catalog byte, including values
            // outside QuestCatalogues, falls to MainLine.
            switch ((QuestCatalogues)templateBody.Catalog)
            {
                case QuestCatalogues.BranchLine:
                    SortType = EQuestSortType.BranchLine;
                    break;
                case QuestCatalogues.Daily:
                case QuestCatalogues.Weekly:
                    SortType = EQuestSortType.Daily;
                    break;
                case QuestCatalogues.Guild:
                    SortType = EQuestSortType.Guild;
                    break;
                case QuestCatalogues.Activity:
                    SortType = EQuestSortType.Actividy;
                    break;
                default:
                    SortType = EQuestSortType.MainLine;
                    break;
            }
        }

        public int CompareTo(QuestInfoTempalteBody other)
        {
            // Example: two entries with the same SortType and template ids 1002 and 1005 compare
            // negative, so 1002 sorts first.
            int result = SortType.CompareTo(other.SortType);
            return result != 0 ? result : TemplateBody.QuestTemplateId.CompareTo(other.TemplateBody.QuestTemplateId);
        }
    }
}
