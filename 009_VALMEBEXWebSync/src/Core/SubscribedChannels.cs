using System;
using System.Collections.Generic;
using System.Collections;

namespace VALMEBEX.WebSync.Core
{
	/// <summary>
	/// A strongly-typed list of subscribed channels.
	/// </summary>
	public class SubscribedChannels : Serializable, ICollection<string>
	{
		/// <summary>
		/// Backing list; every mutating member below sets IsDirty.
		/// </summary>
		private List<string> List = null;

		/// <summary>
		/// Constructs a new SubscribedChannels.
		/// </summary>
		public SubscribedChannels()
		{
			List = new List<string>();
		}

		/// <summary>
		/// Constructs a new SubscribedChannels.
		/// </summary>
		/// <param name="capacity">The initial number of channels the list can hold.</param>
		public SubscribedChannels(int capacity)
		{
			List = new List<string>(capacity);
		}

		/// <summary>
		/// Constructs a new SubscribedChannels.
		/// </summary>
		/// <param name="collection">An IEnumerable channel listing.</param>
		public SubscribedChannels(IEnumerable<string> collection)
		{
			// Copies the items, so later changes to the source collection are not seen here.
			List = new List<string>(collection);
		}

		/// <summary>
		/// Gets the number of channels contained in the current instance of SubscribedChannels.
		/// </summary>
		public int Count
		{
			get { return List.Count; }
		}

		/// <summary>
		/// Converts the current instance of SubscribedChannels to an array.
		/// </summary>
		/// <returns>An array that contains the channels in the current instance of SubscribedChannels.</returns>
		public string[] ToArray()
		{
			return List.ToArray();
		}

		/// <summary>
		/// Returns the index of the specified channel.
		/// </summary>
		/// <param name="channel">The channel to get the index of.</param>
		public int IndexOf(string channel)
		{
			return List.IndexOf(channel);
		}

		/// <summary>
		/// Inserts a channel into the current instance of SubscribedChannels.
		/// </summary>
		/// <param name="index">The zero-based index at which the channel should be inserted.</param>
		/// <param name="channel">The channel to insert.</param>
		internal void Insert(int index, string channel)
		{
			List.Insert(index, channel);
			IsDirty = true;
		}

		/// <summary>
		/// Removes the channel at the specified index from the current instance of SubscribedChannels.
		/// </summary>
		/// <param name="index">The zero-based index of the channel to remove.</param>
		internal void RemoveAt(int index)
		{
			List.RemoveAt(index);
			IsDirty = true;
		}

		/// <summary>
		/// Gets or sets the channel at the specified index.
		/// </summary>
		/// <param name="index">The index of the channel to get or set.</param>
		public string this[int index]
		{
			get { return List[index]; }
			// The getter is public but the setter is internal.
			internal set { List[index] = value; IsDirty = true; }
		}

		/// <summary>
		/// Adds a channel to the end of the current instance of SubscribedChannels.
		/// </summary>
		public void Add(string channel)
		{
			List.Add(channel);
			IsDirty = true;
		}

		/// <summary>
		/// Determines whether a channel is in the current instance of SubscribedChannels.
		/// </summary>
		public bool Contains(string channel)
		{
			return List.Contains(channel);
		}

		/// <summary>
		/// Copies the entire current instance of SubscribedChannels to a compatible one-dimensional array, starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">The one-dimensional Array that is the destination of the elements copied from current instance of SubscribedChannels. The Array must have zero-based indexing.</param>
		/// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
		public void CopyTo(string[] array, int arrayIndex)
		{
			List.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Removes all the channels from the current instance of SubscribedChannels.
		/// </summary>
		public void Clear()
		{
			List.Clear();
			IsDirty = true;
		}

		/// <summary>
		/// Gets a value indicating whether the current instance of SubscribedChannels is read-only. Always returns true.
		/// </summary>
		public bool IsReadOnly
		{
			get { return true; }
		}

		/// <summary>
		/// Removes the first occurrence of a channel from the current instance of SubscribedChannels.
		/// </summary>
		public bool Remove(string channel)
		{
			// IsDirty is set only when something was actually removed.
			if (List.Remove(channel))
			{
				IsDirty = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns an enumerator that iterates through the current instance of SubscribedChannels.
		/// </summary>
		public IEnumerator<string> GetEnumerator()
		{
			return List.GetEnumerator();
		}

		/// <summary>
		/// Returns an enumerator that iterates through the current instance of SubscribedChannels.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return List.GetEnumerator();
		}

		/// <summary>
		/// Serializes the current instance of SubscribedChannels to a JSON string.
		/// </summary>
		public string ToJson()
		{
			return SubscribedChannels.ToJson(this);
		}

		/// <summary>
		/// Serializes the current instance of SubscribedChannels to a JSON string.
		/// </summary>
		/// <param name="subscribedChannels">The SubscribedChannels to serialize.</param>
		public static string ToJson(SubscribedChannels subscribedChannels)
		{
			return Serializer.SerializeSubscribedChannels(subscribedChannels);
		}

		/// <summary>
		/// Deserializes a JSON string to an instance of SubscribedChannels.
		/// </summary>
		/// <param name="subscribedChannelsJson">The JSON string to deserialize.</param>
		public static SubscribedChannels FromJson(string subscribedChannelsJson)
		{
			return Serializer.DeserializeSubscribedChannels(subscribedChannelsJson);
		}
	}
}
