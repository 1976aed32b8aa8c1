-- Warehouse base family DW_LC131_FC (contabilidade, área 4): tables the portal reads, run inside the base.
CREATE TABLE [dbo].[CP_Dim_Parametros] (
    [ds_UFPrefeitura] VARCHAR(2) NULL
);
CREATE TABLE [dbo].[CP_Dim_UnidadeGestora] (
    [cd_UnidadeGestora] INT NOT NULL,
    [ds_UnidadeGestora] VARCHAR(200) NULL
);
CREATE TABLE [dbo].[CP_Dim_Funcao] (
    [id_Funcao] INT NOT NULL,
    [ds_funcao] VARCHAR(200) NULL
);
CREATE TABLE [dbo].[cp_Fato_EmpenhoDespesa] (
    [id_Funcao] INT NULL
);
