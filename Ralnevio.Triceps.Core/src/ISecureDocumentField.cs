/*
 * Describes one secured property of a document: its owning document, the property name and
 * translation, and an assigned security group. It can also list the allowed groups as user
 * permissions, and PropertyTranslation is marked as the default property.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    using Ralnevio.Jacar.Data.Mapping;

    [EntityDefaultProperty("PropertyTranslation")]
    public interface ISecureDocumentField
    {
        ISecureFieldsDocument Document { get; }
        String PropertyName { get; }
        String PropertyTranslation { get; }
        SecurityGroup SecurityGroup { get; set; }

        UserPermissionCollection GetAllowedSecurityGroup();
    }
}
