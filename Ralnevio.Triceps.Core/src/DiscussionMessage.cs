/*
 * Models a discussion message with a subject, body text, state and three references: its topic,
 * its assignee and its parent message. Each reference is kept both as an EntityID and as a cached
 * object that is loaded on demand through EntityDomain. Setting the object updates the ID, and
 * setting the ID drops the cached object so the next read loads it again. Child messages form a
 * lazily built collection tied back to this message through "Parent". The two reload overrides
 * drop that collection so it can be fetched again.
 */
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	[
		EntityCollection(typeof(DiscussionMessageCollection)),
		EntityNonParameter,
		EntityDefaultProperty("Subject"),
		EntityReplication(33)
	]
	public class DiscussionMessage : EntityAuditedBase
	{
		#region Constructors

		public DiscussionMessage(IEntityDomain entityDomain) : base(entityDomain) {}

		#endregion

		#region Properties

		private EntityID _topicID = EntityID.Null;
		private string _subject = "";
		private string _message = "";
		private EntityID _parentID = EntityID.Null;
		private EntityID _assigneeID = EntityID.Null;

		private DiscussionTopic _topic = null;
		private DiscussionMessage _parent = null;
		private DiscussionMessageState _state;
		private DiscussionMessageCollection _children = null;
		private User _assignee = null;

        [MapIgnore, EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible)]
        public DiscussionTopic Topic
		{
			get
			{
				// Loads the topic only on first read and only when an ID is set; a null ID gives
				// null.
				if (_topic == null && !_topicID.IsNull)
					_topic = EntityDomain.GetDiscussionTopic(_topicID);
				return _topic;
			}
			set
			{
				// Also skips when nothing is loaded yet but the value carries the same non-null ID
				// as the one stored. The cache then stays empty and the next read loads the topic
				// by ID.
				if (_topic == value || (_topic == null && value != null && _topicID == value.ID && !value.ID.IsNull))
					return;

				_topic = value;
				if (_topic != null)
					_topicID = _topic.ID;
				else
					_topicID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("Topic"));
			}
		}

		[EntityExclude]
		public EntityID TopicID
		{
			get
			{
				// The ID is refreshed from the loaded object first, in case that object's ID has
				// changed since it was assigned.
				if (_topic != null)
					_topicID = _topic.ID;
				return _topicID;
			}
			set
			{
				if (_topicID == value)
					return;

				_topicID = value;
				// Drops the cached topic so the next read of Topic loads the entity for the new
				// ID.
				_topic = null;
				// Raises the change under "Topic", the same name the object setter uses.
				OnPropertyChanged(new PropertyChangedEventArgs("Topic"));
			}
		}

		[MapIgnore, EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible)]
		public User Assignee
		{
			get
			{
				if (_assignee == null && !_assigneeID.IsNull)
					_assignee = EntityDomain.GetUser(_assigneeID);
				return _assignee;
			}
			set
			{
				// Same skip rule as Topic: a matching non-null ID with nothing loaded counts as no
				// change.
				if (_assignee == value || (_assignee == null && value != null && _assigneeID == value.ID && !value.ID.IsNull))
					return;

				_assignee = value;
				if (_assignee != null)
					_assigneeID = _assignee.ID;
				else
					_assigneeID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("Assignee"));
			}
		}

		[EntityExclude]
		public EntityID AssigneeID
		{
			get
			{
				if (_assignee != null)
					_assigneeID = _assignee.ID;
				return _assigneeID;
			}
			set
			{
				if (_assigneeID == value)
					return;

				_assigneeID = value;
				// Clears the cached user so Assignee loads it again for the new ID.
				_assignee = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Assignee"));
			}
		}

		[EntityPropertyDefault(EntityPropertyDefaultStyle.Filtered), EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible)]
		public DiscussionMessageState State
		{
			get
			{
				return _state;
			}
			set
			{
				if (_state == value)
					return;

				_state = value;
				OnPropertyChanged(new PropertyChangedEventArgs("State"));
			}
		}

		[EntityPropertyDefault(EntityPropertyDefaultStyle.Filtered), EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible)]
		public string Subject
		{
			get
			{
				return _subject;
			}
			set
			{
				if (_subject == value)
					return;

				_subject = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Subject"));
			}
		}

		[EntityDispositionType("ntext"), EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		public string Message
		{
			get
			{
				return _message;
			}
			set
			{
				if (_message == value)
					return;

				_message = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Message"));
			}
		}

		[MapIgnore, EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible)]
        public DiscussionMessage Parent
		{
			get
			{
				if (_parent == null && !_parentID.IsNull)
					_parent = EntityDomain.GetDiscussionMessage(_parentID);
				return _parent;
			}
			set
			{
				// Same skip rule as Topic, applied to the parent message.
				if (_parent == value || (_parent == null && value != null && _parentID == value.ID && !value.ID.IsNull))
					return;

				_parent = value;
				if (_parent != null)
					_parentID = _parent.ID;
				else
					_parentID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("Parent"));
			}
		}

		[EntityExclude]
		public EntityID ParentID
		{
			get
			{
				if (_parent != null)
					_parentID = _parent.ID;
				return _parentID;
			}
			set
			{
				if (_parentID == value)
					return;

				_parentID = value;
				// Drops the cached parent so the next read loads the message for the new ID.
				_parent = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Parent"));
			}
		}

		[MapIgnore, EntityPropertyReplication(ReplicationDirection.None), EntityDispositionSkip, EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		public DiscussionMessageCollection Children
		{
			get
			{
				if (_children == null)
				{
					// A message with no ID has nothing stored under it to query, so it starts with
					// an empty collection.
					if (ID.IsNull)
						_children = new DiscussionMessageCollection();
					else
						_children = EntityDomain.ListChildDiscussionMessages(this);
					_children.TrackingAll = true;
					// Ties the collection to this message through the "Parent" property of
					// DiscussionMessage.
					_children.SetRelation(typeof(DiscussionMessage), "Parent", this);
				}
				return _children;
			}
		}

		public override void ReloadChildCollections()
		{
			base.ReloadChildCollections();
			// Does nothing if the children were never read. Otherwise it drops the cache, builds
			// the collection again through Children and then reloads it.
			if (_children != null)
			{
				_children = null;
				this.Children.Reload();
			}
		}

		public override void Reload(bool onlyChilds)
		{
			base.Reload(onlyChilds);
			if (_children != null)
			{
				// Only clears the cache and announces "Children"; the collection is fetched again
				// on the next read.
				_children = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Children"));
			}
		}
		#endregion
	}
}
