using System.Collections.Generic;

namespace BraviVel
{
    public class Location
    {
        public string path;

        public Location(string path)
        {
            this.path = path;
        }
    }

    /// <summary>
    /// The visited paths with a cursor on the current one, for back and forward.
    /// </summary>
    public class NavigationQueue
    {
        private List<Location> locations = new List<Location>();
        private int current = -1;

        /// <summary>
        /// Visiting the current path changes nothing; a new path drops the forward entries.
        /// </summary>
        public void Visit(object source, string path)
        {
            if (this.current >= 0 && this.locations[this.current].path == path)
            {
                return;
            }

            this.locations.RemoveRange(this.current + 1, this.locations.Count - this.current - 1);
            this.locations.Add(new Location(path));
            this.current = this.locations.Count - 1;
        }

        public Location VisitBack()
        {
            if (!this.CanBack())
            {
                return null;
            }
            this.current--;
            return this.locations[this.current];
        }

        public Location VisitForward()
        {
            if (!this.CanForward())
            {
                return null;
            }
            this.current++;
            return this.locations[this.current];
        }

        public bool CanBack()
        {
            return this.current > 0;
        }

        public bool CanForward()
        {
            return this.current < this.locations.Count - 1;
        }
    }
}
