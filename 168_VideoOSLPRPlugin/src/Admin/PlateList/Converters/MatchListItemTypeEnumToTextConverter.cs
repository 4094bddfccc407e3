/*
 * Markup extension that supplies one anonymous item per MatchListItemType member, each with its
 * integer value and its resource text looked up under MatchListItemTypeDescription_ plus the
 * member name.
 */
using System;
using System.Linq;
using System.Windows.Markup;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.PlateList.Converters
{
    public class MatchListItemTypeEnumToTextConverter : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Enum.GetValues(typeof(MatchListItemType))
                .Cast<object>()
                .Select(e => new
                {
                    Value = (int)e,
                    Text = Resources.Strings.ResourceManager.GetString($"MatchListItemTypeDescription_{e}")
                });
        }
    }
}
