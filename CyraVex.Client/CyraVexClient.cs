/*
 * Hands out one shared instance per BusinessObject type, created on first request under a lock and
 * kept in a per-client cache, and Close destroys every cached instance. The cache is not
 * serialized and is rebuilt empty after deserialization, while the connection travels with the
 * client.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyraVex.Client
{
	[Serializable]
	public class CyraVexClient
	{
		public CyraVexConnection Connection
		{
			get {return connection;}
		}

		/// <summary>
		/// The cache field is marked NonSerialized, so without this hook it would be null after
		/// deserialization; starting empty means business objects are recreated on their first
		/// request.
		/// </summary>
		[OnDeserialized]
		internal void OnDeserializedMethod(StreamingContext context)
		{
			businessObjectCache = new Dictionary<Type, BusinessObject>();
		}

		public CyraVexClient(CyraVexConnection connection)
		{
			this.connection = connection;
		}

		public BusinessObject GetBusinessObject(Type type)
		{
			BusinessObject businessObject = null;
			// The lock covers both the lookup and the creation, so two threads asking for the same
			// type receive the same instance.
			lock(businessObjectCache)
			{
				if (!businessObjectCache.TryGetValue(type, out businessObject))
				{
					// The type must derive from BusinessObject and have a constructor taking a
					// CyraVexClient; each type is created once per client and then reused.
					businessObject = (BusinessObject) Activator.CreateInstance(type, new object[] {this});					
					businessObjectCache[type] = businessObject;
				}
			}
			return businessObject;
		}

	    public void Close()
	    {
	        foreach(BusinessObject businessObject in businessObjectCache.Values)
	        {
	            // An exception from one object's Close is swallowed so the remaining cached
	            // objects are still destroyed.
	            try
				{
                    if (businessObject != null)
                    {
                        businessObject.Destroy();				
                    }                    
				}
                catch
				{
				}
	        }        
	    }

		public static bool Online = true;

		[NonSerialized]
		private Dictionary<Type, BusinessObject> businessObjectCache = new Dictionary<Type, BusinessObject>();
		private CyraVexConnection connection;
	}
}
