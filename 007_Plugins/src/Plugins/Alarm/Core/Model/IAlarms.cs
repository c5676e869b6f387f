/*
 * Describes the fields of one alarm: identity and origin, display text and category, code and
 * group, and acknowledgement and ceasing state. The acknowledgement commands set AcknowledgedBy,
 * AcknowledgedTime, IsAcknowledged and CanAcknowledged together on cached alarm rows.
 */
using System;

namespace VELSANIA.Plugins.Alarm.Core.Model
{
	public interface IAlarms
    {
		string Id { get; set; }

		string Origin { get; set; }

		DateTime GenerationTime { get; set; }

		string Location { get; set; }

		string Category { get; set; }

		string DisplayCategory { get; set; }

		string CategoryIcon { get; set; }

		string Name { get; set; }

		string DisplayName { get; set; }

		string Description { get; set; }

		int Group { get; set; }

		int Code { get; set; }

		string Source { get; set; }

		bool IsAcknowledged { get; set; }
        bool CanAcknowledged { get; set; }

		string Reason { get; set; }

		string Solution { get; set; }

		string Type { get; set; }

        string AcknowledgedBy { get; set; }

        DateTime AcknowledgedTime { get; set; }

        DateTime CeasedTime { get; set; }

        bool IsCeased { get; set; }

        bool AcknowledgePinCodeRequired { get; set; }
    }
}
