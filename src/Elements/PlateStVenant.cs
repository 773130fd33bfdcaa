using LanteNor.Fem.Arrays;
using LanteNor.Fem.Gauss;
using LanteNor.Fem.Matrices;
using LanteNor.Fem.TimeIntegration;

namespace LanteNor.Fem.Elements
{
  /// <summary>
  /// Plate element of a section in torsion, with one unknown a node: the warping. Its stiffness
  /// is that of the Laplace equation; its load vector is the warping load, and while the domain
  /// assembles it also adds the two shear loads into the DomainTorsion's shear vectors.
  /// </summary>
  internal abstract class PlateStVenant : IsoElement
  {
    /// <summary>
    /// The element's shares of the shear coefficients, before DomainTorsion scales their sums.
    /// </summary>
    public double _alphaX;
    public double _alphaY;

    private double _volume;
    private double _Qx;
    private double _Qy;
    private double _Ix;
    private double _Iy;
    private double _Ixy;
    private double _Qw;
    private double _Iw;
    private double _Ixw;
    private double _Iyw;

    public PlateStVenant(int n, Domain aDomain)
      : base(n, aDomain)
    {
    }

    public double Volume { get { return _volume; } }

    public double Qx { get { return _Qx; } }

    public double Qy { get { return _Qy; } }

    public double Ix { get { return _Ix; } }

    public double Iy { get { return _Iy; } }

    public double Ixy { get { return _Ixy; } }

    public double Qw { get { return _Qw; } }

    public double Iw { get { return _Iw; } }

    public double Ixw { get { return _Ixw; } }

    public double Iyw { get { return _Iyw; } }

    /// <summary>
    /// Area, first moments and inertias about the global axes.
    /// </summary>
    public void ComputeCrossSectionalProperties()
    {
      _volume = _Qx = _Qy = _Ix = _Iy = _Ixy = 0.0;
      foreach (GaussPoint gp in _gaussPointList)
      {
        double dV = ComputeVolumeAround(gp);
        DoubleArray xy = ComputeGlobalCoordinatesAt(gp);
        _volume += dV;
        _Qx += xy[1] * dV;
        _Qy += xy[0] * dV;
        _Ix += xy[1] * xy[1] * dV;
        _Iy += xy[0] * xy[0] * dV;
        _Ixy += xy[0] * xy[1] * dV;
      }
    }

    /// <summary>
    /// Moments of the warping ω = N·(nodal warping), the centred warping that the domain reports,
    /// with x and y measured from (xc, yc).
    /// </summary>
    public void ComputeWarpingProperties(double xc, double yc)
    {
      _Qw = _Iw = _Ixw = _Iyw = 0.0;
      DoubleArray warping = new DoubleArray(_nodeList.Count);
      for (int i = 0; i < _nodeList.Count; i++)
      {
        warping[i] = ((DomainTorsion)_domain).GiveNodeWarping(_nodeList[i].Number);
      }

      foreach (GaussPoint gp in _gaussPointList)
      {
        double dV = ComputeVolumeAround(gp);
        DoubleArray xy = ComputeGlobalCoordinatesAt(gp);
        double w = ComputeNmatrixAt(gp).Multiply(warping)[0];
        _Qw += w * dV;
        _Iw += w * w * dV;
        _Ixw += w * (xy[0] - xc) * dV;
        _Iyw += w * (xy[1] - yc) * dV;
      }
    }

    /// <summary>
    /// Squared distance between the gradients of the solved shear functions Ψ, Φ and the
    /// functions (d, e), (h, g) that they correct.
    /// </summary>
    public void ComputeShearProperties()
    {
      DomainTorsion domain = (DomainTorsion)_domain;
      int[] location = GiveLocationArray();
      DoubleArray psi = new DoubleArray(location.Length);
      DoubleArray phi = new DoubleArray(location.Length);
      for (int i = 0; i < location.Length; i++)
      {
        if (location[i] != 0)
        {
          psi[i] = domain._rightHandSideShearX[location[i] - 1];
          phi[i] = domain._rightHandSideShearY[location[i] - 1];
        }
      }

      _alphaX = _alphaY = 0.0;
      foreach (GaussPoint gp in _gaussPointList)
      {
        double dV = ComputeVolumeAround(gp);
        DoubleMatrix b = ComputeBmatrixAt(gp);
        DoubleArray dPsi = b.Multiply(psi);
        DoubleArray dPhi = b.Multiply(phi);
        DoubleArray xy = ComputeGlobalCoordinatesAt(gp);
        double[] s = ComputeShearFunctionsAt(xy[0] - domain.Xc, xy[1] - domain.Yc);
        _alphaX += ((dPsi[0] - s[0]) * (dPsi[0] - s[0]) + (dPsi[1] - s[1]) * (dPsi[1] - s[1])) * dV;
        _alphaY += ((dPhi[0] - s[2]) * (dPhi[0] - s[2]) + (dPhi[1] - s[3]) * (dPhi[1] - s[3])) * dV;
      }
    }

    /// <summary>
    /// The warping load, Σ (y ∂N/∂x − x ∂N/∂y) dV, with x and y measured from the centroid. The
    /// shear loads Σ (d ∂N/∂x + e ∂N/∂y + 2(1+ν) N (Ix x − Ixy y)) dV and
    /// Σ (h ∂N/∂x + g ∂N/∂y + 2(1+ν) N (Iy y − Ixy x)) dV go into the domain's shear vectors.
    /// </summary>
    public override DoubleArray ComputeBodyLoadVectorAt(TimeStep stepN)
    {
      DomainTorsion domain = (DomainTorsion)_domain;
      double twoOnePlusNu = 2.0 * (1.0 + Material.Give('n'));
      int[] location = GiveLocationArray();
      DoubleArray result = new DoubleArray(location.Length);
      foreach (GaussPoint gp in _gaussPointList)
      {
        double dV = ComputeVolumeAround(gp);
        DoubleMatrix n = ComputeNmatrixAt(gp);
        DoubleMatrix b = ComputeBmatrixAt(gp);
        DoubleArray xy = ComputeGlobalCoordinatesAt(gp);
        double x = xy[0] - domain.Xc;
        double y = xy[1] - domain.Yc;
        double[] s = ComputeShearFunctionsAt(x, y);
        for (int i = 0; i < location.Length; i++)
        {
          result[i] += (y * b[0, i] - x * b[1, i]) * dV;
          if (location[i] != 0)
          {
            domain._rightHandSideShearX[location[i] - 1] += (s[0] * b[0, i] + s[1] * b[1, i]
              + twoOnePlusNu * n[0, i] * (domain.IxC * x - domain.IxyC * y)) * dV;
            domain._rightHandSideShearY[location[i] - 1] += (s[2] * b[0, i] + s[3] * b[1, i]
              + twoOnePlusNu * n[0, i] * (domain.IyC * y - domain.IxyC * x)) * dV;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// The Laplace operator carries no modulus: Jt = IxC + IyC − fᵀw relies on it.
    /// </summary>
    public override DoubleMatrix ComputeConstitutiveMatrix()
    {
      _constitutiveMatrix = new DiagonalMatrix(2);
      _constitutiveMatrix[0, 0] = 1.0;
      _constitutiveMatrix[1, 1] = 1.0;
      return _constitutiveMatrix;
    }

    /// <summary>
    /// One row: the shape functions' values.
    /// </summary>
    public override DoubleMatrix ComputeNmatrixAt(GaussPoint aGaussPoint)
    {
      DoubleArray values = _interpol.InterpolationPolynomial.EvaluatedAt(aGaussPoint.Coordinates);
      DoubleMatrix result = new DoubleMatrix(1, values.Count);
      for (int i = 0; i < values.Count; i++)
      {
        result[0, i] = values[i];
      }

      return result;
    }

    /// <summary>
    /// Row 0 holds ∂N/∂x and row 1 ∂N/∂y, a column a node.
    /// </summary>
    public override DoubleMatrix ComputeBmatrixAt(GaussPoint aGaussPoint)
    {
      DoubleArray coordinates = aGaussPoint.Coordinates;
      DoubleMatrix jacobInv = _interpol.JacobianMatrix.EvaluatedAt(coordinates).GiveInverse();
      return jacobInv.Multiply(_interpol.InterpolationPolynomial.PartialDerivatives.EvaluatedAt(coordinates));
    }

    /// <summary>
    /// Global x and y of a Gauss point.
    /// </summary>
    private DoubleArray ComputeGlobalCoordinatesAt(GaussPoint aGaussPoint)
    {
      DoubleMatrix n = ComputeNmatrixAt(aGaussPoint);
      DoubleArray result = new DoubleArray(2);
      for (int i = 0; i < _nodeList.Count; i++)
      {
        result[0] += n[0, i] * _nodeList[i].Coordinates[0];
        result[1] += n[0, i] * _nodeList[i].Coordinates[1];
      }

      return result;
    }

    /// <summary>
    /// d, e, h and g at a point whose x and y are measured from the centroid, with the centroidal
    /// inertias: d = ν(Ix (x²−y²)/2 − Ixy x y), e = ν(Ixy (x²−y²)/2 + Ix x y),
    /// h = ν(Ixy (y²−x²)/2 + Iy x y), g = ν(Iy (y²−x²)/2 − Ixy x y).
    /// </summary>
    private double[] ComputeShearFunctionsAt(double x, double y)
    {
      DomainTorsion domain = (DomainTorsion)_domain;
      double nu = Material.Give('n');
      double halfDifference = (x * x - y * y) / 2.0;
      return new double[]
      {
        nu * (domain.IxC * halfDifference - domain.IxyC * x * y),
        nu * (domain.IxyC * halfDifference + domain.IxC * x * y),
        nu * (-domain.IxyC * halfDifference + domain.IyC * x * y),
        nu * (-domain.IyC * halfDifference - domain.IxyC * x * y),
      };
    }
  }
}
