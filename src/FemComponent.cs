namespace LanteNor.Fem {
    /// <summary>
    /// Base of every numbered part of a domain (nodes, elements, materials, loads, time functions
    /// and time steps), the kind of object an FEMList holds.
    /// </summary>
    internal abstract class FemComponent {

        // Protected instance variables
        protected int _number;
        protected Domain _domain;

        // Constructor
        public FemComponent(int n, Domain aDomain) {
            _number = n;
            _domain = aDomain;
        }

        // Property getters

        /// <summary>
        /// Number of the component, starting from 1; it is also its slot in the domain list.
        /// </summary>
        public int Number {
            get { return _number; }
        }

        public Domain Domain {
            get { return _domain; }
        }

        /// <summary>
        /// Name used in printouts.
        /// </summary>
        protected virtual string ClassName {
            get { return GetType().Name; }
        }

        /// <summary>
        /// Class name and number, for example "Node 3", as FEMList.PrintYourself writes it.
        /// </summary>
        public override string ToString() {
            return ClassName + " " + _number.ToString();
        }
    }
}
