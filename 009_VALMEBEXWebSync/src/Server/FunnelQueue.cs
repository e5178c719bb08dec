using System;
using System.Threading;
using System.Collections.Generic;

namespace VALMEBEX.WebSync.Server
{
	//	This algorithm is based on the Lock-Free Queue presented at PODC 1996.
	//
	//  The main differences between the algorithm from the above paper and this MPSC implementation
	//  are that there is only a single dequeuer and that this implementation supports
	//	removal of single instances, as well as removal of all instances of nodes.
    public class FunnelQueue<T>
    {
		/// <summary>
		/// Head is always a sentinel with no value; the first real item is head.next, so an empty
		/// queue has head == tail.
		/// </summary>
		private Node head;
		private Node tail;
		// the length of the queue is only guaranteed to be correct when the
		// queue is overlocked as adding or removing is not done atomically
	    private int length;
		
        public Node First { get { return head.next; } }
        public int Length { get { return length; } }

		private object queueLock = new object();
		
		public FunnelQueue() 
        {
			// Head and tail start on the same sentinel, so Add needs no special case for an empty
			// queue.
			head = tail = new Node();
	    }
		
        public void Add(T value)
        {
			Node node = new Node();
            node.Value = value;
            
			lock (queueLock)
			{
				// Link the new node first and then move the tail; both steps run under the lock,
				// so no other adder can slip in between them.
				tail.next = node;
				tail = node;
                Interlocked.Increment(ref length);
 			}
        }
	
	    /// <summary>
	    /// previousNode null means the node sits directly after the head. Adjacency is checked
	    /// before the lock is taken, so it only holds if no other remove runs at the same time.
	    /// </summary>
	    public T Remove(Node node, Node previousNode)
	    {
	    	if (node == null)
				throw new ArgumentNullException("Node to remove cannot be null.");
			
			if (node == head)
				throw new ArgumentException("Cannot remove the head node.");
			
			if (previousNode == null) 
				previousNode = head;
				
			if (previousNode.next != node)
				throw new ArgumentException("Nodes must be adjacent.");
			
			lock (queueLock)
			{
				Interlocked.Decrement(ref length);
				// break links
		        previousNode.next = node.next;
		        // If the removed node was the last one, the tail moves back to its predecessor;
		        // otherwise the tail stays put.
		        Interlocked.CompareExchange<Node>(ref tail, previousNode, node);
			}
			
            // Cuts the removed node off so walkers holding it stop there.
            node.next = null;
            
			// return the previous value
			return node.Value;
        }
	
		
		// this will remove ALL nodes currently in the queue
        public List<T> RemoveAll()
        {
			Node first;
        	lock (queueLock)
			{
				// grab the head of the queue and fix the pointers
		        first = head.next;
		        // Detaching the whole chain under the lock leaves an empty queue for later adders,
		        // while this call reads the old chain without holding the lock.
		        head.next = null;
				tail = head;
		        length = 0;
			}

			// now return all the values
			// now that we're working with our own sub-queue, we don't need to worry about blocking on the tail pointer
			List<T> values = new List<T>();
			for (; first != null; first = first.next)
				values.Add(first.Value);
				
			return values;
        }
        

		public class Node
		{
		    internal Node next;
		
		    public T Value { get; set; }
		
		    public Node Next { get { return next; } }
		}
	}
}
