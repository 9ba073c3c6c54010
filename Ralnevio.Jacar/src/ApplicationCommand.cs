using System;

namespace Ralnevio.Jacar
{
  /// <summary>
  /// Defined the possible results for a application command.
  /// </summary>
  public enum ApplicationCommandResult
  {
    /// <summary>
    /// The command completed successfully.
    /// </summary>
    Succeded,
    /// <summary>
    /// The command completed with warnings.
    /// </summary>
    Warning,
    /// <summary>
    /// The command failed to complete successfully.
    /// </summary>
    Failed,
    /// <summary>
    /// Same as <see cref="Succeded"/>.
    /// </summary>
    Success = Succeded,
    /// <summary>
    /// Same as <see cref="Failed"/>.
    /// </summary>
    Error = Failed,
    /// <summary>
    /// The command cannot do its work with the configuration given; counts as <see cref="Failed"/>,
    /// so the run stops before later stages.
    /// </summary>
    NotApplicable = Failed
  }

  /// <summary>
  /// Delegated used to express an application command for a stage.
  /// </summary>
  /// <param name="stage">The application stage when the command is executed.</param>
  /// <returns>An <see cref="ApplicationCommandResult"/> value.</returns>
  public delegate ApplicationCommandResult ApplicationStageCommand(ApplicationStage stage);

  /// <summary>
  /// Delegate used to express an application command finalizer.
  /// </summary>
  public delegate void ApplicationStageFinalizer();

  /// <summary>
  /// Defines the possible results when registering new application commands.
  /// </summary>
  public enum ApplicationCommandRegistrationResult
  {
    /// <summary>
    /// The command was registered successfully.
    /// </summary>
    Succeded,
    /// <summary>
    /// The command could not be registered because it has already been executed.
    /// </summary>
    AlreadyExecuted,
    /// <summary>
    /// The command could not be registered because it cannot be found.
    /// </summary>
    NoSuchCommand
  }
}
