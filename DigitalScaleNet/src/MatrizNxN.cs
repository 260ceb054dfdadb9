/*
 * Solves a linear system given as an augmented matrix. Calcular puts the square part of A beside
 * an identity and runs Gauss-Jordan elimination with partial pivoting, which turns the right half
 * into the inverse. It then multiplies that inverse by the last column of A and stores the
 * solution in iC, so Calcular must run before Coeficiente.
 */
using System;
namespace DigitalScaleNet
{
	internal class MatrizNxN
	{
        /// <summary>
        /// Holds the solution from the last Calcular call. It is null until then, so Coeficiente
        /// throws if called first.
        /// </summary>
        private double[] iC;

        public void Calcular(double[,] A, int Dimensao)
        {
            // variaveis de trabalho
            int i = 0;
            int k = 0;
            int j = 0;
            int n = Dimensao;
            int Aux = 0;
            double auxB = 0.0;
            double auxC = 0.0;
            // The left n columns hold the working copy of A and the next n hold the identity that
            // becomes the inverse; the extra row and column are never used.
            double[,] Trab = new double[n + 1, n * 2 + 1];
            double[] Resultado = new double[n + 1];

            // Copia a matriz e acrescenta a identidade Dimensão x Dimensão na linha.
            for (i = 0; i < n; i++)
            {
                for (j = 0; j < n * 2; j++)
                {
                    if (j < n)
                    {
                        Trab[i, j] = A[i, j];
                    }
                    else if (i == j - n)
                    {
                        Trab[i, j] = 1;
                    }
                    else
                    {
                        Trab[i, j] = 0;
                    }
                }
            }

            //algoritmo de Gauss-Jordan 

            for ( j = 0; j < n; j++)
            {
                k = j;
                for (i = j + 1; i < n; i++)
                {
                    // Partial pivoting picks the row at or below j with the largest absolute value
                    // in column j, and that row is swapped into row j.
                    if (Math.Abs(Trab[i, j]) > Math.Abs(Trab[k, j])) k = i;
                }
                for (Aux = 0; Aux < (n * 2); Aux++)
                {
                    auxB = Trab[j, Aux]; Trab[j, Aux] = Trab[k, Aux]; Trab[k, Aux] = auxB;
                }
                k = j;
                auxC = Trab[k, j];
                Aux = j;

               // dividi os elementos Trab[linha,coluna] por auxC variavel auxiliar

                    for (Aux = j; Aux < (n * 2); Aux++)
                    {
                        // Scales the pivot row so Trab[j, j] becomes 1. If the column is all zero
                        // from j down, double division fills the row with infinity or NaN and does
                        // not throw.
                        Trab[k, Aux] = Trab[k, Aux] / auxC;
                    }

                    for (i = (k + 1); i < n; i++)
                    {
                        auxB = -Trab[i, j] / Trab[k, j];
                        Aux = j;
                        for (Aux = j; Aux < (n * 2); Aux++)
                        {
                            Trab[i, Aux] = (auxB * Trab[k, Aux]) + Trab[i, Aux];
                        }
                    }
            }

            // inverte a matriz

            for (j = 1; j < n; j++)
            {
                k = j;
                i = k - 1;
                // Back substitution uses each pivot row j, already scaled to 1, to clear column j
                // in every row above it.
                for (i = (k - 1); i >= 0; i--)
                {
                    auxB = -Trab[i, j] / Trab[k, j];
                    Aux = j;
                    for (Aux = j; Aux < (n * 2); Aux++)
                    {
                        Trab[i, Aux] = (auxB * Trab[k, Aux]) + Trab[i, Aux];
                    }
                }
            }

          // multiplica a matriz

            for ( i = 0; i < n; i++)
	        {
		    // Column n of A is the right-hand side. For A = [[2,0,4],[0,1,3]] the inverse is
		    // diag(0.5, 1), so Resultado becomes [2, 3] and the extra slot Resultado[n] stays 0.
		    for(j=n; j<(n*2);j++)
		    {
                    Resultado[i] = Resultado[i] + Trab[i,j] * A[j-n,n];             
		    }
            }	      

            iC = Resultado;
        }
        
        public double Coeficiente(int Index)
        {
            return iC[Index];
        }
	}
}
