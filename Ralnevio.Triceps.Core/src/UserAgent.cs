/*
 * Links one User to one Agent as a soft-deletable entity, holding each side both as a cached
 * object and as an EntityID. Reading User or Agent loads the object from EntityDomain on first use
 * when only its ID is known. Reading UserID or AgentID copies the ID back from a cached object.
 * Assigning an object updates its ID, assigning an ID drops the cached object so the next read
 * reloads it, and both paths raise a change event named after the object property.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Triceps;

namespace Ralnevio.Triceps.Core.Entities
{
		[EntityCollection(typeof(UserAgentCollection))]
		
		
		[EntityDispositionSoftDelete]
		
		[EntityDescription("Административные")]
		
		[EntityDefaultProperty("Operation")]
		
		[EntityReplication(2)]
		public class UserAgent : TricepsEntityBase
		{
			
			                                                   private User                     _user                                    ;
			                                                   private Agent                    _agent                                   ;
			                                                   private Boolean                  _deleted                                 ;
		      	                                                   /// <summary>
		      	                                                   /// Both IDs start as EntityID.Null, which the getters
		      	                                                   /// treat as no reference, so a new instance returns
		      	                                                   /// null for User and Agent without calling
		      	                                                   /// EntityDomain.
		      	                                                   /// </summary>
		      	                                                   private EntityID                 _userID                                  = EntityID.Null;
		      	                                                   private EntityID                 _agentID                                 = EntityID.Null;
			protected            UserAgent()                                                                       {}
			public               UserAgent(IEntityDomain entityDomain)                                               : base(entityDomain) {}
			
			[EntityDispositionNull(false ), MapIgnore]
		      	
		      	                                                                                                  [EntityPropertyDefault(EntityPropertyDefaultStyle.NonZero)]
		      	
		      	                                                                                                                                                            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.New | EntityPropertyVisibilityStyle.Update | EntityPropertyVisibilityStyle.Join)]
		      	
		      	
			public               User                              User
			{
				get
				{
					
					
					
		                      	
		                      		// Lazy load that runs only while no object is cached and an ID
		                      		// is set; if GetEntity yields null the field stays null and
		                      		// the lookup is repeated on the next read.
		                      		if(_user == null && ! _userID.IsNull) _user = (User)EntityDomain.GetEntity(typeof(User), _userID);
		                      	
		                      		return _user;
		                      	
				}
				set
				{
					
					
					
		                      	
		                      		if(_user == value) return;
		                      		// Outside a clone, assigning an object whose non-null ID
		                      		// equals the stored _userID while nothing is cached returns
		                      		// early: the object is not cached and no event is raised, so
		                      		// the getter later loads it by ID. In a clone this shortcut is
		                      		// skipped and the object is stored.
		                      		if(!base.IsClone && ( _user == value || _user == null && value != null && _userID == value.ID && !value.ID.IsNull)) return;
		                      		_user = value;
		                      		// Keeps _userID in step with the object; assigning null clears
		                      		// the ID too, so User stays null afterwards.
		                      		if(_user != null) _userID = _user.ID; else _userID = EntityID.Null;
		                      	
		                      		OnPropertyChanged(new PropertyChangedEventArgs("User"));
		                      	
				}
			}
			
			[EntityExclude]
		      	
		      	                           public               EntityID                          UserID
		                      	
		                      	
		                      	{
		                      		get
		                      		{
		                      			// Re-reads the ID from a cached object on every get, so
		                      			// UserID reflects the object's current ID rather than the
		                      			// one it had when assigned.
		                      			if(_user != null) _userID = _user.ID;
		                      			return _userID;
		                      		}
		                      		set
		                      		{
		                      			if(_userID == value) return;
		                      			_userID = value;
				// Dropping the cached object makes the User getter load the entity for the new ID;
				// the event is raised under the name User, not UserID.
				_user = null;
		                      			OnPropertyChanged(new PropertyChangedEventArgs("User"));
		                      		}
		                      	}
			
			[EntityDispositionNull(false ), MapIgnore]
		      	
		      	                                                                                                  [EntityPropertyDefault(EntityPropertyDefaultStyle.NonZero)]
		      	
		      	                                                                                                                                                            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.New | EntityPropertyVisibilityStyle.Update | EntityPropertyVisibilityStyle.Join)]
		      	
		      	
			public               Agent                             Agent
			{
				get
				{
					
					
					
		                      	
		                      		// Same lazy load as User, using GetEntity with typeof(Agent)
		                      		// and casting the result.
		                      		if(_agent == null && ! _agentID.IsNull) _agent = (Agent)EntityDomain.GetEntity(typeof(Agent), _agentID);
		                      	
		                      		return _agent;
		                      	
				}
				set
				{
					
					
					
		                      	
		                      		if(_agent == value) return;
		                      		// Same early return as the User setter: outside a clone, an
		                      		// object matching the stored non-null AgentID is not cached
		                      		// and raises no event.
		                      		if(!base.IsClone && ( _agent == value || _agent == null && value != null && _agentID == value.ID && !value.ID.IsNull)) return;
		                      		_agent = value;
		                      		if(_agent != null) _agentID = _agent.ID; else _agentID = EntityID.Null;
		                      	
		                      		OnPropertyChanged(new PropertyChangedEventArgs("Agent"));
		                      	
				}
			}
			
			[EntityExclude]
		      	
		      	                           public               EntityID                          AgentID
		                      	
		                      	
		                      	{
		                      		get
		                      		{
		                      			if(_agent != null) _agentID = _agent.ID;
		                      			return _agentID;
		                      		}
		                      		set
		                      		{
		                      			if(_agentID == value) return;
		                      			_agentID = value;
				// Clearing _agent makes the next Agent read reload by the new ID; the event is
				// named Agent.
				_agent = null;
		                      			OnPropertyChanged(new PropertyChangedEventArgs("Agent"));
		                      		}
		                      	}
			
			[EntityDispositionSkipStore(true)]
			[EntityDispositionSkip(typeof(UserAgent))]
		                      	
		                      	
			public               Boolean                           Deleted
		                      	
		                      	
		                      	{
		                      		get
		                      		{
		                      			return _deleted;
		                      		}
		                      		set
		                      		{
		                      			if(_deleted == value) return;
		                      			_deleted = value;
		                      			OnPropertyChanged(new PropertyChangedEventArgs("Deleted"));
		                      		}
		                      	}
		}
}
