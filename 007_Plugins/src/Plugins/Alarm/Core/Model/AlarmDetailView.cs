/*
 * Row shape for cached alarms joined with their locations, plus the SQL that reads them. The inner
 * join drops any alarm whose Location has no row in LocationsCacheTable. Origin and AlarmIcon are
 * not selected, so they keep their defaults.
 */
namespace VELSANIA.Plugins.Alarm.Core.Model
{
  using System;
  using VELSANIA.Core.Database;

  public class AlarmDetailView : IDbView
  {
    public string Id { get; set; }

    public string Origin { get; set; }

    public string DisplayName { get; set; }

    public DateTime GenerationTime { get; set; }

    public string LocationId { get; set; }

    public string LocationName { get; set; }

    public string Category { get; set; }

    public string DisplayCategory { get; set; }

    public string CategoryIcon { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public int Group { get; set; }

    public int Code { get; set; }

    public string Source { get; set; }

    public string Reason { get; set; }

    public string Solution { get; set; }

    public string AcknowledgedBy { get; set; }

    public DateTime AcknowledgedTime { get; set; }

    public bool IsAcknowledged { get; set; }

    public bool CanAcknowledged { get; set; }

    public DateTime CeasedTime { get; set; }

    public bool IsCeased { get; set; }

    public bool AcknowledgePinCodeRequired { get; set; }

    public string Type { get; set; }

    public string AlarmIcon { get; set; }

    public string GetQuery(params object[] args)
    {
      string query = this.GetQueryForAll();

      // Booleans sort ascending, so unacknowledged alarms come before acknowledged ones. Within
      // each group, active alarms precede ceased ones and the newest come first.
      query += " ORDER BY a.IsAcknowledged, a.IsCeased, a.GenerationTime desc";

      return query;
    }

    public string GetQueryForAnAlarm(string id)
    {
      string query = this.GetQueryForAll();

      query += " WHERE a.Id = '{0}'";
      // Doubling single quotes keeps the id literal: a'b becomes 'a''b'. A null id formats as an
      // empty string, so the query matches only an empty id.
      string safeId = id == null ? null : id.Replace("'", "''");
      return string.Format(query, safeId);
    }

    private string GetQueryForAll()
    {
      // Group is quoted because GROUP is an SQL keyword. Location is exposed as LocationId from
      // the joined table.
      return "SELECT a.id, a.Category, a.CategoryIcon, a.Description, a.'Group', a.DisplayName, a.DisplayCategory, a.Code, a.Source, a.Type,\n                     a.GenerationTime, a.AcknowledgedBy, a.Reason, a.Solution, a.IsAcknowledged, a.CanAcknowledged, a.IsCeased, a.Name,\n                     a.AcknowledgedTime, a.CeasedTime, a.acknowledgepincoderequired,\n                     l.Guid AS LocationId, l.FullName AS LocationName\n                     FROM AlarmsCacheTable a\n                     INNER JOIN LocationsCacheTable l ON a.Location = l.Guid";
    }
  }
}
