/*
 * Generic publish/subscribe bus: Publish hands a message to each subscriber in list order and logs
 * any exception, so one failing handler does not block the others.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ValdaNo.Messaging{
	public class MessageBus<T> where T:struct{
		public void Register(IMessageSubscriber<T> subscriber){
			if(!Application.isPlaying) return;
			(defer>0?pendingAdd:subscribers).Add(subscriber);
		}

		public void Unregister(IMessageSubscriber<T> subscriber){
			if(!Application.isPlaying) return;
			if(defer>0)	pendingRemove.Add(subscriber);
			else subscribers.Remove(subscriber);
		}
		public void Publish(T message){
			// Counting nested publishes makes Register and Unregister calls from inside a handler
			// queue their changes instead of altering the list mid-enumeration; the queues flush
			// once the outermost call ends.
			defer++;
			foreach(var subscriber in subscribers){
				try{
					subscriber.Process(message);
				}catch(Exception e){
					Debug.LogError(e);
				}
			}
			defer--;
			if(defer>0) return;
			foreach(var subscriber in pendingAdd)
				subscribers.Add(subscriber);
			pendingAdd.Clear();
			foreach(var subscriber in pendingRemove)
				subscribers.Remove(subscriber);
			pendingRemove.Clear();
		}

		private readonly List<IMessageSubscriber<T>> subscribers=new List<IMessageSubscriber<T>>();
		private readonly List<IMessageSubscriber<T>> pendingAdd=new List<IMessageSubscriber<T>>();
		private readonly List<IMessageSubscriber<T>> pendingRemove=new List<IMessageSubscriber<T>>();
		private int defer=0;
	}
}
