using System;

namespace DigitalScaleNet.Auxiliar
{
    /// <summary>
    /// Faz um cálculo matricial de NxN, ou seja
    /// realiza a solução de equações de n incógnitas.
    /// Para usar a solução basta instanciar a classe
    /// MatrizNxN, preencher matriz com os dados das 
    /// equações e dizer a quantidade de dimensões, por
    /// fim chamar a função Calcular, apóz realizar o executar
    /// os coeficientes podem ser obtidos pela função
    /// Coeficiente
    /// </summary>
    class MatrizNxN
    {
        //Aqui a matriz pode ser preenchida
        //Para a matriz o primeiro indice é a linha
        //o segundo o numero da coluna.
        //(Exemplo: 3x + 2y - 10z = - 50)
        //Então para a memso temos que:
        //Linha 0 e coluna 0 é 3
        //Linha 0 e coluna 1 é 2
        //Linha 0 e coluna 2 é -10
        //Linha 0 e coluna 3 é -50
       
        //O resultado des equações fica armazenado aqui.
        private double[] iC;

        /// <summary>
        /// Efetua a operação no vetor
        /// </summary>
        /// <param name="A">O array de dados do sistema NxN</param>
        /// <param name="Dimensao">A dimensão das equações, em um sistema
        /// de 3 equações, essa deve ser 3</param>
        public void Calcular(double[,] A, int Dimensao)
        {
            int i = 0;
            int c = 0;
            int j = 0;
            int N = Dimensao;
            int c1 = 0;

            double multplo = 0;
            double divisor = 0;

            double[,] mtx = new double[(N + 1), (N * 2) + 1];
            double[] cs = new double[N + 1];


            for (i = 0; i < N; i++)
            {
                for (j = 0; j < N * 2; j++)
                {
                    if (j < N)
                        mtx[i, j] = A[i, j];
                    else
                    {
                        if (i == j - N)
                            mtx[i, j] = 1;
                        else
                            mtx[i, j] = 0;
                    }
                }
            }

            for (c1 = 0; c1 < N; c1++)
            {
                c = c1;
                int p = c;
                for (i = c + 1; i < N; i++)
                    if (Math.Abs(mtx[i, c1]) > Math.Abs(mtx[p, c1]))
                        p = i;
                if (p != c)
                {
                    for (j = 0; j < N * 2; j++)
                    {
                        double t = mtx[c, j];
                        mtx[c, j] = mtx[p, j];
                        mtx[p, j] = t;
                    }
                }
                divisor = mtx[c, c1];


                for (j = c1; j < N * 2; j++)
                    mtx[c, j] = mtx[c, j] / divisor;

                for (i = c + 1; i < N; i++)
                {
                    multplo = (-mtx[i, c1]) / mtx[c, c1];

                    for (j = c1; j < N * 2; j++)
                        mtx[i, j] = (multplo * mtx[c, j]) + mtx[i, j];
                }
            }

            for (c1 = 1; c1 < N; c1++)
            {
                c = c1;
                for (i = c - 1; i >= 0; i--)
                {
                    multplo = (-mtx[i, c1]) / mtx[c, c1];

                    for (j = c1; j < N * 2; j++)
                        mtx[i, j] = (multplo * mtx[c, j]) + mtx[i, j];
                }
            }

            for (i = 0; i < N; i++)
            {
                for (j = N; j < N * 2; j++)
                    cs[i] += mtx[i, j] * A[j - N, N];
            }


            //Armazena os coeficientes da matriz na classe
            // para posterior uso
            iC = cs;
                     

        }

        /// <summary>
        /// Retorna o coeficiente indicado
        /// </summary>
        /// <param name="Index">A localização do coeficiente
        /// procurado, caso seja  2x + y - 2 a localização de
        /// dex é 0, de y 1, e o independente é 3
        /// </param>
        /// <returns></returns>
        public double Coeficiente(int Index)
        {
            return iC[Index];
        }
    }
}
