/*
 * Describes a read-only row of service-access controllers with location details, filled from the
 * query that GetQuery returns.
 */
using System;
using VELSANIA.Core.Database;

namespace VELSANIA.Plugins.ServiceAccess.Core.Model
{
    public class ControllersView : IDbView
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string LocationName { get; set; }

        public string LocationGuid { get; set; }

        public Boolean IsServiceAccessWebBased { get; set; }

        public string MacAddress { get; set; }

        public string GetQuery(params object[] args)
        {
            // Keeps only controllers with ServiceAccess set and joins each application to the
            // location at the same Index. Name is the application's name, not the controller's.
            // DISTINCT removes repeated rows, and results follow the location table's Id order.
            return @"SELECT DISTINCT c.id, a.Name, l.FullName AS LocationName, l.Guid AS LocationGuid, c.IsServiceAccessWebBased, c.MacAddress
                     FROM ControllersCacheTable c
                     INNER JOIN ControllerLocationCacheTable cl ON c.id = cl.id
                     INNER JOIN LocationsCacheTable l ON cl.Location = l.Guid
                     INNER JOIN ControllerApplicationCacheTable ca ON c.id = ca.id
                     INNER JOIN ApplicationsCacheTable a ON ca.Application = a.Id
                     WHERE c.ServiceAccess = 1 AND ca.[Index] = cl.[Index]
                     ORDER BY l.Id asc";
        }
    }
}
