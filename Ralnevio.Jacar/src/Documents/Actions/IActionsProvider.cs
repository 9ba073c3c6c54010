/*
 * Supplies the actions for a document type; IDocument registers such providers.
 */
using System;
using Ralnevio.Jacar.Documents.Actions;

namespace Ralnevio.Jacar.Documents.Actions
{
  public interface IActionsProvider
  { 
    ActionsCollection GetActions(Type documentType);
  }
}
