/*
 * Routes each raised object to the handlers registered for its exact runtime type. Handlers are
 * kept per type in registration order, and duplicates are rejected. While an event is raised, a
 * lock for its type is on the stack, so handlers registered for that type are held back until the
 * outermost raise of it ends. Unregistering only marks an entry inactive so that raises skip it.
 * Update then removes it, so Update has to be called regularly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SiEventManager {
	/// <summary>
	/// Wraps the object-typed forwarder. Raises check active before calling it, so unregistering
	/// can silence a handler without changing the list being walked.
	/// </summary>
	private class SiEventAnonymous {
		public SiEventHandler siEventHandler;
		public bool active = true;

		public SiEventAnonymous(SiEventHandler siEventHandlerAnonymous) {
			siEventHandler = siEventHandlerAnonymous;
		}
	}

	/// <summary>
	/// One entry of the raise stack: the type being raised and the registrations for that type held
	/// back until this raise ends.
	/// </summary>
	private class SiEventLock {
		public Type type;
		public List<SiEventListenerToAdd> listenersToAdd = new List<SiEventListenerToAdd>();

		public SiEventLock(Type pType) {
			type = pType;
		}
	}

	/// <summary>
	/// List entry whose identity is the caller's typed delegate alone. Lookups and duplicate checks
	/// match a handler by its target and method, not by the generated forwarder.
	/// </summary>
	private class SiEventHandlerEntry {
		public SiEventHandlerEntry(Delegate typedHandler, SiEventAnonymous anonymous) {
			TypedHandler = typedHandler;
			Anonymous = anonymous;
		}
		public Delegate TypedHandler { get; private set; }
		public SiEventAnonymous Anonymous { get; private set; }

		public override int GetHashCode() {
			return this.TypedHandler.GetHashCode();
		}

		public override bool Equals(object obj) {
			var anotherSiEventHandlerEntry = obj as SiEventHandlerEntry;
			if (anotherSiEventHandlerEntry == null) {
				return false;
			}
			return object.Equals(TypedHandler, anotherSiEventHandlerEntry.TypedHandler);
		}

		public static bool operator ==(SiEventHandlerEntry a, SiEventHandlerEntry b) {
			if (ReferenceEquals(a, b)) {
				return true;
			}
			if ((object)a == null || (object)b == null) {
				return false;
			}

			return object.Equals(a.TypedHandler, b.TypedHandler);
		}

		public static bool operator !=(SiEventHandlerEntry x, SiEventHandlerEntry y) {
			return !(x == y);
		}
	}

	private class SiEventListenerToAdd {
		public Type typeKey;
		public Delegate typedHandler;
		public SiEventAnonymous siEventAnonymous;
	}

	/// <summary>
	/// Pending removal for Update: the list to remove from and the delegate to find in it.
	/// </summary>
	private class SiEventToDelete {
		public LinkedList<SiEventHandlerEntry> list;
		public Delegate typedHandler;
	}

	// I made this delegate private because im trying to avoid the PSI when a client RegisterEventHandler(A) and UnregisterEventHanlder((object eventValue) => {} )
	private delegate void SiEventHandler(object eventValue);
	public delegate void SiEventHandler<V>(V eventValue);

	// We store a list of handlers for each type of event stored as a linkedlist
	private Dictionary<Type, LinkedList<SiEventHandlerEntry>> _siEventHandlerCollection = new Dictionary<Type, LinkedList<SiEventHandlerEntry>>();

	// lock information
	private List<SiEventLock> _siEventLockStack = new List<SiEventLock>();

    private List<SiEventToDelete> _eventToDeleteList = new List<SiEventToDelete>();

	public SiEventManager() {
		// Starts the stack with a lock whose type is null, which no event type equals.
		_siEventLockStack.Add(new SiEventLock(null));
	}

	/// <summary>
	/// Searches from the newest lock down, so with nested raises of one type the innermost gets the
	/// held-back registrations. Null means no raise of that type is running.
	/// </summary>
	private SiEventLock GetTopLock(Type typeKey) {
		for (int i = _siEventLockStack.Count - 1; i >= 0; i--) {
			if (_siEventLockStack[i].type == typeKey) {
				return _siEventLockStack[i];
			}
		}
		return null;
	}

	public void RaiseSiEvent(object eventValue) {
		Type eventValueType = eventValue.GetType();
		// Pushing the lock before calling handlers makes registration for this type wait, so the
		// linked list is not changed while the foreach walks it.
		SiEventLock eventLock = new SiEventLock(eventValueType);
		_siEventLockStack.Add(eventLock);

		LinkedList<SiEventHandlerEntry> linkedListOfSiEventHandlerFunctionCalls = null;
		if (_siEventHandlerCollection.TryGetValue(eventValueType, out linkedListOfSiEventHandlerFunctionCalls)) {
			foreach (SiEventHandlerEntry siEventHandlerEntry in linkedListOfSiEventHandlerFunctionCalls) {
				// Entries unregistered earlier, even during this raise, are still listed but
				// inactive, and are skipped.
				if (siEventHandlerEntry.Anonymous.active) {
					siEventHandlerEntry.Anonymous.siEventHandler(eventValue);
				}
			}
		}

		// This unlocks the event
		_siEventLockStack.RemoveAt(_siEventLockStack.Count - 1);

		// Held-back registrations pass to an outer raise of the same type if one is running (e.g.
		// an A handler raising A again). Only the outermost raise appends them, rechecking for
		// duplicates.
		if (eventLock.listenersToAdd.Count > 0) {
			SiEventLock topEventLock = GetTopLock(eventValueType);
			if (topEventLock != null) {
				topEventLock.listenersToAdd.AddRange(eventLock.listenersToAdd);
			}
			else {
				foreach(SiEventListenerToAdd eventToAdd in eventLock.listenersToAdd) {
                    if (CanHandlerBeAddedToListenerList(eventToAdd.typedHandler, linkedListOfSiEventHandlerFunctionCalls))
				        linkedListOfSiEventHandlerFunctionCalls.AddLast(new SiEventHandlerEntry(eventToAdd.typedHandler, eventToAdd.siEventAnonymous));
                }
			}
			eventLock.listenersToAdd.Clear();
		}
	}

	/// <summary>
	/// Removing here, outside any raise, keeps entries from leaving a list while a raise's foreach
	/// is walking it.
	/// </summary>
	public void Update() {
        foreach (SiEventToDelete eventToDelete in _eventToDeleteList) {
            UnregisterEventHandler(eventToDelete);
        }
        _eventToDeleteList.Clear();
    }

	public void RegisterEventHandler<V>(SiEventHandler<V> siEventHandler) {

        // Raises call this forwarder, which casts the object back to V. The typed delegate is kept
        // only for identity.
        SiEventHandler literalDelegate = (object eventValue) => {
            siEventHandler((V)eventValue);
        };
        
		Type eventType = typeof(V);
		// A type seen for the first time gets a new list and is added to at once. A known type
		// whose raise is running is queued on that raise's lock instead.
		if (!_siEventHandlerCollection.ContainsKey(eventType)) {
			_siEventHandlerCollection.Add(eventType, new LinkedList<SiEventHandlerEntry>());
		}
		else {
			SiEventLock topLock = GetTopLock(eventType);
			if (topLock != null) {
				SiEventListenerToAdd listenerToAdd = new SiEventListenerToAdd();
				listenerToAdd.typeKey = eventType;
				listenerToAdd.typedHandler = siEventHandler;
				listenerToAdd.siEventAnonymous = new SiEventAnonymous(literalDelegate);
				topLock.listenersToAdd.Add(listenerToAdd);
				return;
			}
		}

		// Registering the same delegate twice is ignored.
		if (!CanHandlerBeAddedToListenerList(siEventHandler, _siEventHandlerCollection[eventType])) {
			return;
		}

		_siEventHandlerCollection[eventType].AddLast(new SiEventHandlerEntry(siEventHandler, new SiEventAnonymous(literalDelegate)));
	}

    private void UnregisterEventHandler(SiEventToDelete eventToDelete) {
        SiEventHandlerEntry old = FindHandlerInLinkedList(eventToDelete.typedHandler, eventToDelete.list);
        if (old != null) {
            old.Anonymous.siEventHandler = null;
            eventToDelete.list.Remove(old);
        }
    }

	public void UnregisterEventHandler<V>(SiEventHandler<V> siEventHandler) {
		Type eventType = typeof(V);
		if (_siEventHandlerCollection.ContainsKey(eventType)) {
            SiEventToDelete eventToDelete = new SiEventToDelete();
            eventToDelete.typedHandler = siEventHandler;
            eventToDelete.list = _siEventHandlerCollection[eventType];
            SiEventHandlerEntry old = FindHandlerInLinkedList(eventToDelete.typedHandler, eventToDelete.list);
            // Only the first unregister of an active entry queues a removal, so repeated calls
            // before Update queue nothing more.
            if (old != null && old.Anonymous.active) {
                old.Anonymous.active = false;
                _eventToDeleteList.Add(eventToDelete);
            }
            // A handler added during a raise still waits on that raise's lock.
            foreach (SiEventLock eventLock in _siEventLockStack) {
                // Stepping i back after a removal makes the element shifted into slot i get
                // checked too.
                for (int i = 0; i < eventLock.listenersToAdd.Count; i++) {
                    if (eventLock.listenersToAdd[i].typeKey == eventType && object.Equals(eventLock.listenersToAdd[i].typedHandler, eventToDelete.typedHandler)) {
                        eventLock.listenersToAdd[i] = null;
                        eventLock.listenersToAdd.RemoveAt(i);
                        i--; 
                    }
                }
            }
		}
	}

	private SiEventHandlerEntry FindHandlerInLinkedList(Delegate typedHandler, LinkedList<SiEventHandlerEntry> listOfHandlerEntries) {
		foreach (SiEventHandlerEntry entry in listOfHandlerEntries) {
			if (object.Equals(typedHandler, entry.TypedHandler)) {
				return entry;
			}
		}
		return null;
	}

	private bool CanHandlerBeAddedToListenerList(Delegate typedHandler, LinkedList<SiEventHandlerEntry> listOfHandlerEntries) {
		return FindHandlerInLinkedList(typedHandler, listOfHandlerEntries) == null;
	}
}
