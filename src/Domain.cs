namespace LanteNor.Fem {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    using Arrays;
    using Elements;
    using LoadFunctions;
    using Loads;
    using Matrices;
    using TimeIntegration;

    /// <summary>
    /// A finite-element problem: its nodes, elements, materials, loads and load-time functions, the
    /// time integration scheme that steps it and the linear system that each step assembles and
    /// solves.
    /// </summary>
    internal class Domain {

        // Protected instance variables
        protected FEMList<Node> _nodeList = new FEMList<Node>(0);
        protected FEMList<Element> _elementList = new FEMList<Element>(0);
        protected TimeIntegrationScheme _timeIntegrationScheme;
        protected LinearSystem _linearSystem = new LinearSystem();

        // Private instance variables
        private FEMList<Material> _materialList = new FEMList<Material>(0);
        private FEMList<Load> _loadList = new FEMList<Load>(0);
        private FEMList<LoadTimeFunction> _loadTimeFunctionList = new FEMList<LoadTimeFunction>(0);
        private StreamWriter _outputStream;
        private bool _throwExceptionOnError = true;
        private string _error = "";

        // Constructors
        public Domain() {
        }

        /// <summary>
        /// Reads the problem from a text file and opens the output file. Each line is one record:
        /// the class name and number, then keyword and value pairs, ending with "*", for example
        /// "Node 1 x 0 y 0 bcOnDof1 1 *". A line starting with "#" is a comment.
        /// </summary>
        public Domain(string inputFile, string outputFile)
            : this() {
            _outputStream = new StreamWriter(outputFile);
            foreach (string line in File.ReadLines(inputFile)) {
                string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#")) {
                    continue;
                }

                int n = int.Parse(words[1]);

                Dictionary<string, double> v = new Dictionary<string, double>();
                for (int i = 2; words[i] != "*"; i += 2) {
                    v[words[i]] = double.Parse(words[i + 1], CultureInfo.InvariantCulture);
                }

                switch (words[0]) {
                    case "ConstantFunction":
                        _loadTimeFunctionList.Put(n, new ConstantFunction(n, this, v["value"]));
                        break;
                    case "BoundaryCondition":
                        _loadList.Put(n, new BoundaryCondition(n, this, (int)v["loadTimeFunction"]));
                        break;
                    case "Static":
                        _timeIntegrationScheme = new Static(this);
                        break;
                    case "Material":
                        _materialList.Put(n, new Material(n, this, v["E"], v["nu"], v["rho"], v["t"]));
                        break;
                    case "Node":
                        _nodeList.Put(n, new Node(n, this, v["x"], v["y"], v.GetValueOrDefault("bcOnDof1") == 1));
                        break;
                    case "PlateStVenant3N":
                        _elementList.Put(n, new PlateStVenant3N(n, (DomainTorsion)this, (int)v["mat"],
                            (int)v["n1"], (int)v["n2"], (int)v["n3"]));
                        break;
                    case "PlateStVenant4N":
                        _elementList.Put(n, new PlateStVenant4N(n, (DomainTorsion)this, (int)v["mat"],
                            (int)v["n1"], (int)v["n2"], (int)v["n3"], (int)v["n4"]));
                        break;
                    default:
                        SetError("Unknown record " + words[0] + " in " + inputFile);
                        break;
                }
            }
        }

        // Property getters

        public FEMList<Node> Nodes {
            get { return _nodeList; }
        }

        public FEMList<Element> Elements {
            get { return _elementList; }
        }

        public FEMList<Material> Materials {
            get { return _materialList; }
        }

        public FEMList<Load> Loads {
            get { return _loadList; }
        }

        public FEMList<LoadTimeFunction> LoadTimeFunctions {
            get { return _loadTimeFunctionList; }
        }

        public TimeIntegrationScheme TimeIntegrationScheme {
            get { return _timeIntegrationScheme; }
            set { _timeIntegrationScheme = value; }
        }

        public LinearSystem LinearSystem {
            get { return _linearSystem; }
        }

        /// <summary>
        /// The output file of a domain read from a text file; null otherwise.
        /// </summary>
        public StreamWriter OutputStream {
            get { return _outputStream; }
        }

        /// <summary>
        /// When set, SetError throws; otherwise it only records the text in Error.
        /// </summary>
        public bool ThrowExceptionOnError {
            get { return _throwExceptionOnError; }
            set { _throwExceptionOnError = value; }
        }

        /// <summary>
        /// The last error text, "" while there is none.
        /// </summary>
        public string Error {
            get { return _error; }
        }

        // Public methods
        public void SetError(string text) {
            _error = text;
            if (_throwExceptionOnError) {
                throw new InvalidOperationException(text);
            }
        }

        /// <summary>
        /// An element can be added when its number is free, its material and its nodes are defined
        /// and its shape has an integration rule with pointGauss points (3, 7 or 13 for a
        /// triangle, 4, 9 or 16 for a quadrilateral).
        /// </summary>
        public bool CheckIfElementCanBeAdded(int number, int pointGauss, int materialNumber, params int[] nodeNumbers) {
            if (_elementList.Includes(number)) {
                SetError(string.Format("Element {0} already defined", number));
                return false;
            }

            if (!_materialList.Includes(materialNumber)) {
                SetError(string.Format("Material {0} of element {1} is not defined", materialNumber, number));
                return false;
            }

            foreach (int nodeNumber in nodeNumbers) {
                if (!_nodeList.Includes(nodeNumber)) {
                    SetError(string.Format("Node {0} of element {1} is not defined", nodeNumber, number));
                    return false;
                }
            }

            int[] rules = nodeNumbers.Length == 3 ? new int[] { 3, 7, 13 } : new int[] { 4, 9, 16 };
            if (Array.IndexOf(rules, pointGauss) < 0) {
                SetError(string.Format("Element {0} has {1} Gauss points; its shape has rules for {2} only", number, pointGauss, string.Join(", ", rules)));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Nodes and elements must be numbered from 1 with no gap, and there must be an element.
        /// </summary>
        public bool CheckNumerotation() {
            if (_elementList.IsEmpty) {
                SetError("No element defined");
                return false;
            }

            int missingNode = _nodeList.IndexOf(null) + 1;
            int missingElement = _elementList.IndexOf(null) + 1;
            if (missingNode > 0 || missingElement > 0) {
                SetError(missingNode > 0 ? string.Format("Node {0} is missing", missingNode) : string.Format("Element {0} is missing", missingElement));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the steps of the time integration scheme: each assembles the elements' stiffness
        /// (when the step needs a new left-hand side) and body loads, solves, then terminates.
        /// </summary>
        public virtual bool SolveYourself() {
            foreach (TimeStep stepN in _timeIntegrationScheme.TimeSteps) {
                bool isNewLhs = stepN.RequiresNewLhs();
                foreach (Element elem in _elementList) {
                    int[] location = elem.GiveLocationArray();
                    DoubleMatrix k = isNewLhs ? elem.GiveStiffnessMatrix() : null;
                    DoubleArray f = elem.ComputeBodyLoadVectorAt(stepN);
                    for (int i = 0; i < location.Length; i++) {
                        // Equation 0 is a dof held by a boundary condition: it is not assembled.
                        if (location[i] == 0) {
                            continue;
                        }

                        if (f != null) {
                            _linearSystem.RightHandSide[location[i] - 1] += f[i];
                        }

                        for (int j = 0; k != null && j < location.Length; j++) {
                            if (location[j] != 0) {
                                _linearSystem.LeftHandSide[location[i] - 1, location[j] - 1] += k[i, j];
                            }
                        }
                    }
                }

                _linearSystem.SolveYourself();
                Terminate(stepN);
            }

            return _error == "";
        }

        /// <summary>
        /// Each node keeps its solution and the scheme moves to its next step.
        /// </summary>
        public virtual void Terminate(TimeStep stepN) {
            foreach (Node node in _nodeList) {
                node.UpdateYourself();
            }

            _timeIntegrationScheme.UpdateYourself();
        }
    }
}
