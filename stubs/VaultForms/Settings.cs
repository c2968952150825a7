// Stand-in for the Vault framework's entity-selection settings (Vault.Forms.Settings): the file-type
// filters the open dialog lists in its "Files of type" box.
using System;
using System.Text.RegularExpressions;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings
{
    public class SelectEntitySettings
    {
        public abstract class EntityFilter
        {
            public enum MultiSelectFlag { Allowed, NotAllowed }

            protected EntityFilter(string displayName, MultiSelectFlag multiSelect)
            {
                DisplayName = displayName;
                MultiSelect = multiSelect;
            }

            public string DisplayName { get; }
            public MultiSelectFlag MultiSelect { get; }
            public abstract bool CanDisplayEntity(IEntity entity);
            public override string ToString() => DisplayName;
        }

        /// <summary>Entities of the filter's class pass when the whole name matches the pattern
        /// (any case); entities of other classes (folders) always pass.</summary>
        public class EntityRegularExpressionFilter : EntityFilter
        {
            readonly Regex m_regex;
            readonly string m_classId;

            public EntityRegularExpressionFilter(string displayName, string regularExpression, string entityClassId, MultiSelectFlag multiSelect)
                : base(displayName, multiSelect)
            {
                m_regex = new Regex("^(?:" + regularExpression + ")$", RegexOptions.IgnoreCase);
                m_classId = entityClassId;
            }

            public override bool CanDisplayEntity(IEntity entity) =>
                !string.Equals(entity.EntityClass.Id, m_classId, StringComparison.OrdinalIgnoreCase) || m_regex.IsMatch(entity.EntityName);
        }
    }
}
