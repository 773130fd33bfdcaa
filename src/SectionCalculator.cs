using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using LanteNor.Fem.Arrays;
using LanteNor.Fem.Elements;
using LanteNor.Fem.LoadFunctions;
using LanteNor.Fem.Loads;
using LanteNor.Fem.TimeIntegration;



namespace LanteNor.Fem
{
  /// <summary>
  /// Compute information about a section, centroids, inertias, St Venant torsional constant, warping constant, shear coefficient
  /// </summary>
  public partial class SectionCalculator
  {
    /// <summary>
    /// Section will be modeled as a 2D problem and mesh with elements kept in the XY plane (Z=0)
    /// </summary>
    private DomainTorsion _domain;

    /// <summary>
    /// used in adding nodes
    /// </summary>
    private bool _isFirstNode = true;

    /// <summary>
    /// used in adding nodes
    /// </summary>
    private double _tolerance = 1.0e-9;

    /// <summary>
    /// create a calculator instance
    /// </summary>
    public SectionCalculator()
    {
      // The domain is built once here; every Add method and every property reads from this same
      // instance.
      _domain = new DomainTorsion();
      // Errors are recorded instead of thrown, so callers check the bool results and
      // ErrorInformation.
      _domain.ThrowExceptionOnError = false;
      // A static scheme solves the section in a single step, with no time history.
      _domain.TimeIntegrationScheme = new Static(_domain);
      // Load-time function 1 holds a constant 1.0, so the boundary condition below has no time
      // scaling.
      _domain.LoadTimeFunctions.Add(new ConstantFunction(1, _domain, 1.0));
      // Boundary condition 1 uses load-time function 1; nodes added with the first-node flag are
      // expected to refer to it.
      _domain.Loads.Add(new BoundaryCondition(1, _domain, 1));
    }

    /// <summary>
    /// zero-tolerance for node position
    /// </summary>
    [
    Category("Misc")
    , Description("Zero-tolerance for node position")
    ]
    public double Tolerance
    {
      // Node-coincidence checks in AddNode compare each coordinate separately against this value.
      get { return _tolerance; }
      set { _tolerance = value; }
    }

    #region Section properties of interest

    #region Area and first moment of area

    /// <summary>
    /// Area of the section
    /// </summary>
    [
    Category("Area properties")
    , Description("Area of the section")
    ]
    public double Area { get { return _domain.Volume; } }

    /// <summary>
    /// first moment of Area about X axis, Qx = ∫(y dA)
    /// </summary>
    [
    Category("Area properties")
    , Description("First moment of Area about X axis, Qx = integral(y dA)")
    ]
    public double Qx { get { return _domain.Qx; } }

    /// <summary>
    /// first moment of Area about Y axis, Qy = ∫(x dA)
    /// </summary>
    [
    Category("Area properties")
    , Description("First moment of Area about Y axis, Qy = integral(x dA)")
    ]
    public double Qy { get { return _domain.Qy; } }
    #endregion

    #region Inertias
    /// <summary>
    /// Moment of inertia at origin about X axis, Ix = ∫(y² dA)
    /// </summary>
    [
    Category("Inertias")
    , Description("Moment of inertia at origin about X axis, Ix = integral(y² dA)")
    ]
    public double Ix { get { return _domain.Ix; } }

    /// <summary>
    /// Moment of inertia at origin about Y axis, Iy = ∫(x² dA)
    /// </summary>
    [
    Category("Inertias")
    , Description("Moment of inertia at origin about Y axis, Iy = integral(x² dA)")
    ]
    public double Iy { get { return _domain.Iy; } }

    /// <summary>
    /// Product of inertia at origin about X and Y axis, Ixy = ∫(xy dA)
    /// </summary>
    [
    Category("Inertias")
    , Description("Product of inertia at origin about X and Y axis, Ixy = integral(xy dA)")
    ]
    public double Ixy { get { return _domain.Ixy; } }

    /// <summary>
    /// Moment of inertia at centroid about X axis, Ixc = ∫(y² dA) at centroid
    /// </summary>
    [
    Category("Inertias")
    , Description("Moment of inertia at centroid about X axis, Ixc = integral(y² dA) at centroid")
    ]
    public double Ixc { get { return _domain.IxC; } }

    /// <summary>
    /// Moment of inertia at centroid about Y axis, Ixc = ∫(x² dA) at centroid
    /// </summary>
    [
    Category("Inertias")
    , Description("Moment of inertia at centroid about Y axis, Ixc = integral(x² dA) at centroid")
    ]
    public double Iyc { get { return _domain.IyC; } }

    /// <summary>
    /// Product of inertia at centroid about X and Y axis, Ixyc = ∫(xy dA) at centroid
    /// </summary>
    [
    Category("Inertias")
    , Description("Product of inertia at centroid about X and Y axis, Ixyc = integral(xy dA) at centroid")
    ]
    public double Ixyc { get { return _domain.IxyC; } }

    #endregion

    #region Centroids

    /// <summary>
    /// horizontal (X) distance between centroid and Y axis
    /// </summary>
    [
    Category("Centroids")
    , Description("Horizontal (X) distance between centroid and Y axis")
    ]
    public double Xc { get { return _domain.Xc; } }

    /// <summary>
    /// vertical (Y) distance between centroid and X axis
    /// </summary>
    [
    Category("Centroids")
    , Description("Vertical (Y) distance between centroid and X axis")
    ]
    public double Yc { get { return _domain.Yc; } }

    #endregion

    #region More Calcutations
    /// <summary>
    /// Gyration radius abous X axis, rx = (Ixc/A)^0.5
    /// </summary>
    [
    Category("Misc")
    , Description("Gyration radius abous X axis, rx = (Ixc/A)^0.5")
    ]
    public double Rx { get { return _domain.rx; } }

    /// <summary>
    /// Gyration radius abous Y axis, ry = (Iyc/A)^0.5
    /// </summary>
    [
    Category("Misc")
    , Description("Gyration radius abous Y axis, ry = (Iyc/A)^0.5")
    ]
    public double Ry { get { return _domain.ry; } }

    /// <summary>
    /// Major principal moment of inertia
    /// </summary>
    [
    Category("Inertias")
    , Description("Major principal moment of inertia")
    ]
    public double Ixp { get { return _domain.Ipx; } }

    /// <summary>
    /// Minor principal moment of inertia
    /// </summary>
    [
    Category("Inertias")
    , Description("Minor principal moment of inertia")
    ]
    public double Iyp { get { return _domain.Ipy; } }

    /// <summary>
    /// Angle in radians of the principal axis
    /// </summary>
    [
    Category("Misc")
    , Description("Angle in radians of the principal axis")
    ]
    public double Phi { get { return _domain.Phi; } }
    #endregion

    #region St Venant and Warping properties
    /// <summary>Torsion constant</summary>
    [
    Category("Warping properties")
    , Description("Torsional constant J")
    ]
    public double Jt { get { return _domain.Jt; } }

    /// <summary>
    /// area moment of warping function
    /// </summary>
    [
    Category("Area properties")
    , Description("Area moment of warping function")
    ]
    public double Qw { get { return _domain.Qw; } }

    /// <summary>
    /// Product of Inertia of warping function
    /// </summary>
    [
    Category("Warping properties")
    , Description("Warping function product of inertia")
    ]
    public double Iw { get { return _domain.Iw; } }

    /// <summary>
    /// combined product of inertia x and w 
    /// </summary>
    [
    Category("Warping properties")
    , Description("Combined product of inertia x and w")
    ]
    public double Ixw { get { return _domain.Ixw; } }

    /// <summary>
    /// combined product of inertia y and w
    /// </summary>
    [
    Category("Warping properties")
    , Description("Combined product of inertia y and w")
    ]
    public double Iyw { get { return _domain.Iyw; } }

    /// <summary>
    /// horizontal (x) distance between shear center and Y-axis
    /// </summary>
    [
    Category("Centroids")
    , Description("Horizontal (x) distance between shear center and Y-axis")
    ]
    public double Xs { get { return _domain.Xs; } }

    /// <summary>
    /// Vertical (Y) distance between shear center and X-axis
    /// </summary>
    [
    Category("Centroids")
    , Description("Vertical (Y) distance between shear center and X-axis")
    ]
    public double Ys { get { return _domain.Ys; } }

    /// <summary>
    /// horizontal (X) distance between shear center and mass centroïd
    /// </summary>
    [
    Category("Centroids")
    , Description("Horizontal (X) distance between shear center and mass centroïd")
    ]
    public double Xo { get { return _domain.Xo; } }

    /// <summary>
    /// vertical (Y) distance between shear center and mass centroïd
    /// </summary>
    [
    Category("Centroids")
    , Description("Vertical (Y) distance between shear center and mass centroïd")
    ]
    public double Yo { get { return _domain.Yo; } }

    /// <summary>
    /// warping constant, ζ=∫(w² dA) + (Ixw² + Iyw² - 2XoIxw Yo + 2YoIyw Xo)/(Ix Iy - Ixy²)
    /// </summary>
    [
    Category("Warping properties")
    , Description("Warping constant")
    ]
    public double Cw { get { return _domain.Cw; } }

    /// <summary>
    /// Averaged shear modification coefficient X
    /// </summary>
    [
    Category("Area properties")
    , Description("Shear coefficient in X direction (horizontal)")
    ]
    public double AlphaX { get { return _domain.AlphaX; } }

    /// <summary>
    /// Averaged shear modification coefficient Y
    /// </summary>
    [
    Category("Area properties")
    , Description("Shear coefficient in Y direction (vertical)")
    ]
    public double AlphaY { get { return _domain.AlphaY; } }

    /// <summary>
    /// Shear area about X axis
    /// </summary>
    [
    Category("Area properties")
    , Description("Shear area about X axis")
    ]
    public double ShearAreaX { get { return _domain.Volume / _domain.AlphaX; } }

    /// <summary>
    /// Shear area about Y axis
    /// </summary>
    [
    Category("Area properties")
    , Description("Shear area about Y axis")
    ]
    public double ShearAreaY { get { return _domain.Volume / _domain.AlphaY; } }

    #endregion

    /// <summary>
    /// vector of the warping central displacement along Z
    /// </summary>
    /// <returns>A list of signed values of warping centers</returns>
    public List<double> GetWarpingDisplacements()
    {
      // Values come from the domain's last solve; call RunAnalysis first.
      return _domain.GiveWarpingResult();
    }
    #endregion

    /// <summary>
    /// Error text for an incomplete analysis.
    /// </summary>
    [
    Category("Misc")
    , Description("Error text for an incomplete analysis.")
    ]
    public string ErrorInformation
    {
      // RunAnalysis compares this with an empty string and refuses to run while any error text is
      // present.
      get { return _domain.Error; }
    }

    /// <summary>
    /// Copies node coordinates into plain arrays so callers can plot the mesh without holding
    /// domain nodes.
    /// </summary>
    internal List<FemElement> GetElements()
    {
      // One entry a defined element, in domain order; a gap in the element numbers is skipped.
      List<FemElement> result = new List<FemElement>(_domain.Elements.Count);
      foreach (Element e in _domain.Elements)
      {
        if (e == null)
        {
          continue;
        }

        FemElement anElementToPlot = new FemElement();
        // One point per element node, in the element's node order (3 for triangles, 4 for quads).
        anElementToPlot.Points = new double[e.Nodes.Count][];
        for (int i = 0; i < e.Nodes.Count; i++)
        {
          anElementToPlot.Points[i] = new double[e.Nodes[i].Coordinates.Count];
          for (int j = 0; j < e.Nodes[i].Coordinates.Count; j++)
          {
            // Coordinates are copied by value, so later edits to the returned arrays leave the
            // mesh unchanged.
            anElementToPlot.Points[i][j] = e.Nodes[i].Coordinates[j];
          }
        }

        result.Add(anElementToPlot);
      }

      return result;
    }
  }
}
