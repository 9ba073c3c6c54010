/*
 * Runs a program as an ordered list of named stages under a single process-wide instance, which
 * also owns the configuration, the service manager and the tracer. A derived class fills the stage
 * list in OnConfigureStages. Execute then lets it register commands and calls Resume, which runs
 * stages from the current one forward until one fails, all finish, or Suspend stops the run. After
 * a failure or a full run, finalizers run for every stage up to the one reached. The stage
 * collection rejects duplicate names, and a read-only view of it is exposed.
 */
using System;
using System.Data;
using System.Threading;
using System.Diagnostics;
using System.Collections;
using System.Windows.Forms;
using Ralnevio.Interfaces;
using Ralnevio.Interfaces.TracerInterfaces;
using Elvezo.Collections;
using Elvezo.Localization;
using Ralnevio.Jacar.Configuration;
using Ralnevio.Jacar.ServiceModel;
using Ralnevio.Jacar.Tracer;

namespace Ralnevio.Jacar
{
  public abstract class Application: IDisposable
  {
    #region Static members

      /// <summary>
      /// Set by the constructor and cleared by Dispose; the static Services, Configuration and
      /// Tracer properties read through it, so they return null while no instance exists.
      /// </summary>
      private static Application _instance;

    #endregion

    #region Members

      private ConfigurationService _configuration;
      private ServiceManager _manager;
      
      /// <summary>
      /// The stage Resume starts from. After a suspension it is the first stage that has not run
      /// yet, and it also bounds which stages get their finalizers run.
      /// </summary>
      private ApplicationStage _currentStage;
      private bool _suspended;

      private ApplicationStageCollection _stages   = new ApplicationStageCollection();
      private ApplicationStageReadonlyCollection _stagesReadonly;

    #endregion

    #region Ctors
    
      protected Application()
      {
        // Only one instance may exist at a time; a second one throws until Dispose clears the
        // first.
        if ( _instance != null )
          throw new InvalidOperationException(LS.EngineAlreadyInitialized);

        // Must be set before InitializeLifetimeServices, because InitializeTracer reaches the
        // manager through the static Services property, which reads Instance.
        _instance = this;
        
        // This virtual call runs before any derived constructor body, so an override cannot rely
        // on fields that the derived constructor sets.
        InitializeLifetimeServices();
      }

    #endregion
    
    #region Properties
    
      public static Application Instance
      {
        get { return _instance; }
      }
      
    #endregion

    #region Initialization
    
      protected virtual void InitializeLifetimeServices()
      {
        // Order matters: the service model registers _configuration, and the tracer is added
        // through the manager, so each step needs the one before it.
        InitializeConfiguration();
        InitializeServiceModel();
        InitializeTracer();
      }

      private void InitializeConfiguration()
      {
        _configuration = new ConfigurationService();
      }
      
      private void InitializeServiceModel()
      {
        _manager = new ServiceManager();

        // Registers the already created configuration object under its interface type with the
        // name "Configuration"; the tracer below is registered by type alone.
        _manager.Add(new Jacar.ServiceModel.ServiceName(typeof(Jacar.Configuration.IConfigurationService), "Configuration"), _configuration);
      }
      
      private void InitializeTracer()
      {
        Services.Add(new Jacar.ServiceModel.ServiceName(typeof(ITracerService)), new TracerService());
      }

    #endregion


    #region Execution & Suspension
    
      public void Execute()
      {
        Thread.CurrentThread.Name = "Application";
        
        // The derived class fills the list here. With no stages, Execute returns before command
        // registration, and no stage or finalizer runs.
        OnConfigureStages(_stages);

        if ( _stages.Count == 0 )
          return;

        // Starting at the first stage makes every stage count as pending for RegisterStageCommand
        // calls made in OnRegisterCommands.
        _currentStage = _stages[0];
        
        OnRegisterCommands();

        Resume();
      }
      
      public virtual void Resume()
      {
        // Clearing the flag lets a suspended run continue from _currentStage, which the loop left
        // on the first stage not yet executed.
        _suspended = false;
        
        int i = _stages.IndexOf(_currentStage);
        
        for ( int j = i; j < _stages.Count; ++j )
        {
          // The stage is recorded before the suspension check. Example: with stages A, B, C and
          // Suspend called inside A, the loop sets B, sees the flag and returns, and a later
          // Resume starts at B.
          _currentStage = _stages[j];

          // Returning here skips ExecuteStageFinalizers, so finalizers run only once the run fails
          // or reaches the end; a Suspend during the last stage is not seen, since the loop ends
          // first.
          if ( _suspended )
            return;
          
          OnStageExecuting(_currentStage);

          ApplicationCommandResult result = _currentStage.Execute();

          OnStageExecuted(_currentStage, result);
          
          // A failed stage stops the run, while a Warning result continues to the next stage just
          // like a success.
          if ( result == ApplicationCommandResult.Failed )
          {
            break;
          }
        }
        
        ExecuteStageFinalizers();
      }

      protected virtual void OnStageExecuting(ApplicationStage stage)
      {
        Debug.WriteLine("Stage: " + stage.Name);
      }

      protected virtual void OnStageExecuted(ApplicationStage stage, ApplicationCommandResult result)
      {
        Debug.WriteLine("       " + result.ToString());
        
        // Each result goes to its own hook after the debug line; the hooks are empty here for a
        // derived class to override.
        switch (result)
        {
          case ApplicationCommandResult.Succeded: OnStageSucceded(stage); break;
          case ApplicationCommandResult.Warning: OnStageWarning(stage); break;
          case ApplicationCommandResult.Failed: OnStageFailed(stage); break;
        }
      }
      
      protected virtual void OnStageSucceded(ApplicationStage stage)
      {
      }
      
      protected virtual void OnStageWarning(ApplicationStage stage)
      {
      }
      
      protected virtual void OnStageFailed(ApplicationStage stage)
      {
      }
      
      private void ExecuteStageFinalizers()
      {
        // Runs finalizers in stage order from the first stage through _currentStage inclusive, so
        // stages never reached get none. Example: with A, B, C and B failing, A's then B's
        // finalizers run and C's are skipped.
        for ( int i = 0; i < _stages.Count; ++i )
        {
          _stages[i].ExecuteFinalizers();

          // Comparing through object checks reference identity and avoids any == overload on
          // ApplicationStage.
          if ( (object)_currentStage == (object)_stages[i] )
            return;
        }
      }
      
      public void Suspend()
      {
        // Takes effect only when Resume next checks the flag, that is, after the stage now
        // executing has returned and its result hooks have run.
        _suspended = true;
      }
      
    #endregion
    
    #region Configuration
    
      protected abstract void OnConfigureStages( ApplicationStageCollection stages );

    #endregion

    #region Commands
    
      protected virtual void OnRegisterCommands()
      {
      }

      /// <summary>
      /// Attaches a callback to the named stage only if that stage has not run yet. Stages before
      /// _currentStage yield AlreadyExecuted, the current and later ones take the callback, and an
      /// unknown name yields NoSuchCommand.
      /// </summary>
      public ApplicationCommandRegistrationResult RegisterStageCommand(string name, ApplicationStageCommand command)
      {
        int index = _stages.IndexOf(_currentStage);
        
        for ( int i = 0; i < index; ++i )
        {
          ApplicationStage stage = _stages[i];
          
          if ( stage.Name == name )
            return ApplicationCommandRegistrationResult.AlreadyExecuted;
        }
        
        for ( int i = index; i < _stages.Count; ++i )
        {
          ApplicationStage stage = _stages[i];

          if ( stage.Name == name )
          {
            stage.RegisterCallback(command);
            return ApplicationCommandRegistrationResult.Succeded;
          }
        }
        
        return ApplicationCommandRegistrationResult.NoSuchCommand;
      }

      /// <summary>
      /// Unlike commands, finalizers can be attached to any stage regardless of progress, since
      /// they run after the stage loop ends.
      /// </summary>
      public ApplicationCommandRegistrationResult RegisterStageFinalizer(string name, ApplicationStageFinalizer finalizer)
      {
        for ( int i = 0; i < _stages.Count; ++i )
        {
          ApplicationStage stage = _stages[i];
          
          if ( stage.Name == name )
          {
            stage.RegisterFinalizer(finalizer);
            return ApplicationCommandRegistrationResult.Succeded;
          }
        }
        
        return ApplicationCommandRegistrationResult.NoSuchCommand;
      }

    #endregion
    
    #region Dynamic services

      public ApplicationStageReadonlyCollection Stages
      {
        get
        {
          // Built once on first access and reused; the wrapper throws ReadOnlyException on clear,
          // insert, remove and set.
          if ( _stagesReadonly == null )
            _stagesReadonly = new ApplicationStageReadonlyCollection(_stages);

          return _stagesReadonly;
        }
      }
      
    #endregion
    
    #region Static services
    
      public static ServiceManager Services 
      { 
        get { return Instance == null ? null : Instance._manager; }
      }
      
      public static Jacar.Configuration.IConfigurationService Configuration 
      { 
        get { return Instance == null ? null : Instance._configuration; }
      }

      public static ITracerService Tracer
      {
        // Looked up from the service manager by interface type with an empty argument array on
        // every access, rather than cached.
        get { return Services == null ? null : (ITracerService)Services.GetService(typeof(ITracerService), new object[0]); }
      }

    #endregion


    
    #region Other properties
      
      public static string EngineSignature
      {
        // Yields "Jacar.0.1".
        get { return "Jacar." + EngineVersion; }
      }
      
      private static string EngineVersion
      {
        get { return "0.1"; }
      }

      public static bool IsVerboseLog
      {
        get;
        set;
      }

    #endregion
    
    #region IDisposable Members

      public void Dispose()
      {
        // Clearing _instance lets a new Application be constructed afterwards; the static service
        // properties return null until then.
        _configuration.Dispose();
        _configuration = null;
        _manager = null;
        _instance = null;
      }

    #endregion
  }
  
  [Serializable]
  public class ApplicationStageCollection: TypedCollectionBase
  {
    public ApplicationStageCollection()
    {
    }
    
    public ApplicationStageCollection(IList baseList)
      : base(baseList)
    {
    }

    /// <summary>
    /// Returns the newly created stage so the caller can configure it; a duplicate name throws from
    /// OnInsert.
    /// </summary>
    public ApplicationStage Add(string name)
    {
      ApplicationStage value = new ApplicationStage(name);

      Add(value);

      return value;
    }

    public int Add(ApplicationStage value)
    {
      return List.Add(value);
    }
      
    public ApplicationStage Insert(int index, string name)
    {
      ApplicationStage value = new ApplicationStage(name);

      Insert(index, value);

      return value;
    }

    public void Insert(int index, ApplicationStage value)
    {
      List.Insert( index, value );
    }

    public void Remove(ApplicationStage value)
    {
      List.Remove(value);
    }

    public bool Contains( ApplicationStage value )
    {
      return InnerList.Contains( value );
    }

    public int IndexOf( ApplicationStage value )
    {
      return InnerList.IndexOf( value );
    }

    /// <summary>
    /// Linear search by exact, case-sensitive name; returns -1 when no stage matches.
    /// </summary>
    public int IndexOf(string name)
    {
      for ( int i = 0; i < Count; ++i )
      {
        ApplicationStage stage = this[i];
        
        if ( stage.Name == name )
          return i;
      }
      
      return -1;
    }

    /// <summary>
    /// Returns null rather than throwing when the name is not found.
    /// </summary>
    public ApplicationStage this[string name]
    {
      get
      { 
        foreach(ApplicationStage stage in this)
        {
          if ( stage.Name == name )
            return stage;
        }
        return null;
      }
    }
    
    public ApplicationStage this[int index]
    {
      get { return (ApplicationStage)List[index]; }
      set { List[index] = value; }
    }

    /// <summary>
    /// The entry being replaced is skipped, so a slot can take a stage with the same name it held,
    /// but not a name used by another entry.
    /// </summary>
    protected override void OnSet( int index, object oldValue, object newValue )
    {
      base.OnSet( index, oldValue, newValue );

      ApplicationStage replacing = (ApplicationStage)newValue;
      
      foreach(ApplicationStage stage in this)
      {
        if ( (object)stage != oldValue && stage.Name == replacing.Name )
          throw new ArgumentException(LS.StageAlreadyRegistered);
      }
    }

    /// <summary>
    /// Any existing stage with the same name rejects the new one, keeping names unique for the name
    /// lookups and for RegisterStageCommand.
    /// </summary>
    protected override void OnInsert( int index, object value )
    {
      base.OnInsert( index, value );

      ApplicationStage newValue = (ApplicationStage)value;
      
      foreach(ApplicationStage stage in this)
      {
        if ( stage.Name == newValue.Name )
          throw new ArgumentException(LS.StageAlreadyRegistered);
      }
    }

    protected override void OnValidate(object value)
    {
      base.OnValidate(value);
      
      if ( !( value is ApplicationStage ) )
        throw new ArgumentException(LS.InvalidArgumentType);
    }

    /// <summary>
    /// Adds stages one at a time through Add, so a duplicate name throws partway and the stages
    /// added before it stay in the collection.
    /// </summary>
    public void AddRange(ApplicationStageCollection values)
    {
      foreach(ApplicationStage value in values)
        Add(value);
    }
  }

  /// <summary>
  /// Every modifying hook throws ReadOnlyException, so the base duplicate-name checks are never
  /// reached here.
  /// </summary>
  [Serializable]
  public class ApplicationStageReadonlyCollection: ApplicationStageCollection
  {
      public ApplicationStageReadonlyCollection( ApplicationStageCollection baseCollection )
        : base( baseCollection )
      {
      }

      protected override void OnClear()
      {
        throw new ReadOnlyException();
      }

      protected override void OnInsert( int index, object value )
      {
        throw new ReadOnlyException();
      }

      protected override void OnRemove( int index, object value )
      {
        throw new ReadOnlyException();
      }

      protected override void OnSet( int index, object oldValue, object newValue )
      {
        throw new ReadOnlyException();
      }
  }
}
