/*
 * A request for one action type, with SQL text either single or as a list and response fields in
 * the same two shapes. ParentActionGuid can point to another action's ActionGuid.
 */
using System;
using System.Collections.Generic;

namespace Ralnevio.Interfaces.WebInterfaces.Models
{
    public interface IMobileActionInfo
    {
        ActionTypes ActionType { get; set; }

        Guid ActionGuid { get; set; }

        string Sql { get; set; }

        List<string> SqlList { get; set; } 

        bool IsQuery { get; set; }

        string DeviceId { get; set; }

        Guid ParentActionGuid { get; set; }

        string XmlResponse { get; set; }

        List<string> XmlResponseList { get; set; }

        string TriMobileResponse { get; set; }

        string Parameter { get; set; }
    }
}
