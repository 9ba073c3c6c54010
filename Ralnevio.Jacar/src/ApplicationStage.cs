using System;
using System.Collections;

namespace Ralnevio.Jacar
{
  /// <summary>
  /// One named step of an application's run: the commands registered on it run in registration
  /// order when the stage executes, and its finalizers run after the stage loop ends.
  /// </summary>
  [Serializable]
  public class ApplicationStage
  {
    #region Members

      private readonly string _name;
      private readonly ArrayList _callbacks = new ArrayList();
      private readonly ArrayList _finalizers = new ArrayList();

    #endregion

    #region Ctors

      public ApplicationStage(string name)
      {
        if ( name == null )
          throw new ArgumentNullException("name");

        _name = name;
      }

    #endregion

    #region Properties

      public string Name
      {
        get { return _name; }
      }

    #endregion

    #region Registration

      public void RegisterCallback(ApplicationStageCommand command)
      {
        if ( command == null )
          throw new ArgumentNullException("command");

        _callbacks.Add(command);
      }

      public void RegisterFinalizer(ApplicationStageFinalizer finalizer)
      {
        if ( finalizer == null )
          throw new ArgumentNullException("finalizer");

        _finalizers.Add(finalizer);
      }

    #endregion

    #region Execution

      /// <summary>
      /// Runs the commands in registration order; the count is read on every pass, so a command
      /// registered while the stage runs is executed too. The first failed command stops the stage
      /// and its result is returned; otherwise a warning from any command makes the stage's result
      /// a warning.
      /// </summary>
      public ApplicationCommandResult Execute()
      {
        ApplicationCommandResult result = ApplicationCommandResult.Succeded;

        for ( int i = 0; i < _callbacks.Count; ++i )
        {
          ApplicationCommandResult commandResult = ((ApplicationStageCommand)_callbacks[i])(this);

          if ( commandResult == ApplicationCommandResult.Failed )
            return commandResult;

          if ( commandResult == ApplicationCommandResult.Warning )
            result = commandResult;
        }

        return result;
      }

      /// <summary>
      /// Runs the finalizers in registration order.
      /// </summary>
      public void ExecuteFinalizers()
      {
        foreach ( ApplicationStageFinalizer finalizer in _finalizers )
          finalizer();
      }

    #endregion
  }
}
