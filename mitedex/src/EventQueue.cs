namespace mitedex {
    public class EventQueue<T> {
        private System.Collections.Generic.Queue<T> collection = new System.Collections.Generic.Queue<T>();

        public event ElementAddedDelegate ElementAdded;

        public int Count {
            get {
                return collection.Count;
            }
        }

        public void Enqueue(T Node) {
            collection.Enqueue(Node);
            // Copying the event to a local keeps a concurrent unsubscribe from nulling it between
            // the check and the call.
            ElementAddedDelegate handler = ElementAdded;
            if (handler != null) {
                handler();
            }
        }

        public T Dequeue() {
            // Throws InvalidOperationException on an empty queue, so check Count first; removal
            // raises no event.
            return collection.Dequeue();
        }
    }
}
