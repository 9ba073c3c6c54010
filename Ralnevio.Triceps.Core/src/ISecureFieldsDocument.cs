/*
 * Documents that can list their secured fields as a collection.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public interface ISecureFieldsDocument
    {
        SecureDocumentFieldCollection GetSecureDocumentFields();
    }
}
